// Stand-in for the UI types Unity keeps in the UnityEngine namespace: CanvasGroup (alpha clamped to 0..1,
// interactable) and Font with CharacterInfo. Glyphs are not rasterised: the font model gives every
// character the same advance, half the font size, so text widths are deterministic.
using System;

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        float opacity = 1f;
        public float alpha { get { return opacity; } set { opacity = Mathf.Clamp01(value); } }
        public bool interactable { get; set; } = true;
    }

    public struct CharacterInfo
    {
        public int advance;
    }

    public class Font : Object
    {
        internal static float Advance(int size) { return size * 0.5f; }

        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size)
        {
            info = new CharacterInfo { advance = (int)Math.Round(Advance(size)) };
            return true;
        }
    }
}
