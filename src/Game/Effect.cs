using System.Collections;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Effect represents a pariculay effect of an explosion, a ship killing etc.
    /// </summary>
	[RequireComponent (typeof (ParticleSystem))]
	public class Effect : MonoBehaviour
    {
        #region Fields

        public OnPlayFinishedDelegate OnPlayFinished;
		private ParticleSystem particles;

        #endregion

        #region API

        private void Awake ()
		{
			particles = GetComponent<ParticleSystem> ();
		}

        /// <summary>
        /// Plays the particular effect at the specified positions.
        /// </summary>
        /// <param name="where">The world position of the effect.</param>
		public void Play (Vector3 where)
		{
			transform.position = where;				
			// Passing true also plays the child particle systems.
			particles.Play (true);
			// Each Play starts its own coroutine, so playing again before the end gives a second
			// OnPlayFinished call.
			StartCoroutine (WaitForEffectEnd ());			
		}

        /// <summary>
        /// Waits the effect completion and calles an event handler.
        /// </summary>
		private IEnumerator WaitForEffectEnd ()
		{		
			// Waits for child systems too, since Play(true) also started them; only then is the
			// effect reported as finished.
			yield return new WaitWhile (() => particles.isPlaying);

			if (OnPlayFinished != null)
				OnPlayFinished (this);
		}

        #endregion

        #region types

        public delegate void OnPlayFinishedDelegate (Effect effect);

        #endregion
    }
}
