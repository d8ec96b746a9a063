using System;
using System.Collections;
using UnityEngine;

namespace Core.Audio
{
    /// <summary>
    /// Plays the sounds of its clip list by clip name, each on one AudioSource, so sounds overlap.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class SimpleSoundPlayer : Singleton<SimpleSoundPlayer>
    {
        [Tooltip("The clips that can be played; a sound is asked for by its clip name.")]
        public AudioClip[] sounds;

        private AudioSource audioSource;

        private void Awake()
        {
            audioSource = GetComponent<AudioSource>();
        }

        /// <summary>
        /// OnFinished is called once the clip has played to its end. An unknown name is logged and
        /// nothing is played.
        /// </summary>
        public void PlaySound(string name, Action OnFinished = null, float volume = 1f)
        {
            AudioClip clip = Array.Find(sounds, sound => sound.name == name);
            if (clip == null)
            {
                Debug.Log("No sound named " + name);
                return;
            }

            audioSource.PlayOneShot(clip, volume);
            if (OnFinished != null)
                StartCoroutine(CallWhenPlayed(clip, OnFinished));
        }

        private IEnumerator CallWhenPlayed(AudioClip clip, Action OnFinished)
        {
            yield return new WaitForSeconds(clip.length);
            OnFinished();
        }
    }
}
