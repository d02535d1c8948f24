using UnityEngine;

namespace Studio.Sound
{
    /// <summary>
    /// Plays music and sounds by name through two AudioSources on this object. Clips load from
    /// Resources "{key}/{name}", the key set by SetKey.
    /// </summary>
    public class SSoundManager : MonoBehaviour
    {
        private string _key = string.Empty;
        private AudioSource _music;
        private AudioSource _sound;

        public void SetKey(string key)
        {
            _key = key;
        }

        /// <summary>
        /// Replaces the music that is playing and loops the new one.
        /// </summary>
        public void PlayMusic(string musicName)
        {
            if (_music == null)
            {
                _music = gameObject.AddComponent<AudioSource>();
                _music.loop = true;
            }
            _music.clip = LoadClip(musicName);
            _music.Play();
        }

        public void PlaySound(string soundName)
        {
            if (_sound == null)
            {
                _sound = gameObject.AddComponent<AudioSource>();
            }
            _sound.PlayOneShot(LoadClip(soundName));
        }

        private AudioClip LoadClip(string clipName)
        {
            return Resources.Load<AudioClip>(_key + "/" + clipName);
        }
    }
}
