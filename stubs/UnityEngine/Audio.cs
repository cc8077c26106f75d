// Stand-in for UnityEngine.AudioSource and AudioClip: no sound is made; a source keeps its settings,
// whether it is playing (from Play with a clip, on an active and enabled source, until Stop) and the
// clips played as one-shots.
using System.Collections.Generic;

namespace UnityEngine
{
    // A clip is only its name here; the host makes one with new AudioClip { name = ... }.
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        float vol = 1f;
        public AudioClip clip { get; set; }
        public float pitch { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        // Stand-in record: every clip given to PlayOneShot, in order.
        public List<AudioClip> oneShots { get; private set; } = new List<AudioClip>();

        public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }

        public void Play() { isPlaying = clip != null && isActiveAndEnabled; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { oneShots.Add(clip); }
    }
}
