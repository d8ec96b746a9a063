using Core;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// The effects pool is used to reduce the excess number of instances of Effect class.
    /// </summary>
	public class EffectsPool : ObjectsPoolWithImmediateFill<Effect>
	{
		private Transform effctsParent;

		public EffectsPool (Transform effctsParent, int size) : base (size)
		{			
			this.effctsParent = effctsParent;
		}

		protected override void Setup (Effect effect)
		{
			var effectTransform = effect.transform;

			effectTransform.parent = effctsParent;
			// Subscribed once per pooled instance, so each finished effect returns itself to the
			// pool exactly once.
			effect.OnPlayFinished += OnEffectFinished;
			effect.gameObject.SetActive (false);
		}

		private void OnEffectFinished (Effect effect)
		{
			// Deactivated before being returned, so a reused effect starts hidden until the next
			// Play.
			effect.gameObject.SetActive (false);
			ReturnObject (effect);
		}
	}
}
