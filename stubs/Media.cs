// Stand-in of the game engine's sound and picture parts, not the engine itself: there is no device,
// so sources and animators record what was played and which triggers fired.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Component
    {
        public static List<(AudioClip clip, float volume, float pitch)> played = new List<(AudioClip, float, float)>();
        public AudioClip clip;
        public float pitch = 1;
        float end;

        public bool isPlaying => Time.time < end;

        public void Play()
        {
            played.Add((clip, 1, pitch));
            end = Time.time + clip.length;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale) => played.Add((clip, volumeScale, pitch));
    }

    public class Animator : Component
    {
        public List<string> triggers = new List<string>();
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1);
    }
}
