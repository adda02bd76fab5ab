// Stand-in of Unity's audio: clips are named placeholders and a source logs the sound a person would hear, and how loud.
namespace UnityEngine
{
    // A placeholder asset: Resources.Load makes a blank one that carries its name.
    public class AudioClip : Object
    {
    }

    // A placeholder clip plays for one second; a looping source plays until paused.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        bool playing;
        float end;

        public bool isPlaying => playing && (loop || Time.time < end);

        public void Play()
        {
            playing = true;
            end = Time.time + 1;
            Debug.Log((loop ? "[music] " : "[sound] ") + clip?.name + Loudness);
        }

        public void Pause() { playing = false; Debug.Log("[music] paused " + clip?.name); }

        public void PlayOneShot(AudioClip clip) => Debug.Log("[sound] " + clip?.name + Loudness);

        string Loudness => System.FormattableString.Invariant($" (volume {volume:0.##})");
    }
}
