// Stand-in for UnityEngine.UI.Graphic, Image, RawImage and Text: nothing is drawn; each keeps the colour,
// material, sprite, texture or text it is given. Text measures its preferred width with a fixed-advance
// font model (see Font in CanvasUI.cs).
using System;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        // Graphics without a material of their own share one default material, as in Unity.
        static Material defaultMaterial;
        Material ownMaterial;

        public Color color { get; set; } = Color.white;
        public Material material
        {
            get
            {
                if (ownMaterial != null) return ownMaterial;
                if (defaultMaterial == null) defaultMaterial = new Material(Shader.Find("UI/Default")) { name = "Default UI Material" };
                return defaultMaterial;
            }
            set { ownMaterial = value; }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Text : Graphic
    {
        string content = "";

        public string text { get { return content; } set { content = value ?? ""; } }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;

        // The widest line, each character advancing by the font model's advance at fontSize.
        public float preferredWidth
        {
            get
            {
                int widest = 0;
                foreach (string line in content.Split('\n')) widest = Math.Max(widest, line.TrimEnd('\r').Length);
                return widest * Font.Advance(fontSize);
            }
        }
    }
}
