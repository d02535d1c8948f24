// Stand-in for UnityEngine.AudioSource: playing state and settings held, no sound; a clip plays for its length.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        float playingUntil = -1f;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool isPlaying => playingUntil >= 0f && (loop || Time.time < playingUntil);

        public void Play()
        {
            if (clip != null)
            {
                playingUntil = Time.time + clip.length;
            }
        }

        public void Stop() => playingUntil = -1f;
        public void Pause() => playingUntil = -1f;

        public void PlayOneShot(AudioClip clip)
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }
    }
}
