using UnityEngine;

namespace BelreZa.Controllers
{
    /// <summary>
    /// Plays the music through the AudioSource on its object.
    /// </summary>
    public class MusicController : MonoBehaviour
    {
        public static MusicController Instance;

        private AudioSource audioSource;

        void Awake()
        {
            Instance = this;
            audioSource = GetComponent<AudioSource>();
            audioSource.Play();
        }

        public void SetMute(bool mute)
        {
            audioSource.mute = mute;
        }
    }

}
