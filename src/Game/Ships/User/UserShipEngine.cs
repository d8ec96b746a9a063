/*
 * Gives the user ship's engine its rotation cooldown from Config. It plays a rotation sound when
 * the moving direction turns by more than a set angle.
 */
using Core;
using Core.Audio;
using UnityEngine;

namespace Game.Ships.User
{
	public class UserShipEngine : ShipEngine
	{
		[Tooltip("The minimum change direction amount in degrees when to play the rotation sound.")]
		public float minRotationAngleToPlaySound = 10f;

		private bool rotationSoundPlaying;

		protected override float rotationCooldown
		{
			get { return Config.main.shipRotationCooldown; }
		}

		protected override void OnMovingDirectionChanged(float changeAmount)
		{
			// The flag is cleared only by the sound's finish callback, so rotation sounds never
			// overlap. With the default of 10, a 15-degree turn plays the sound and a 5-degree
			// turn does not.
			if (!rotationSoundPlaying && changeAmount > minRotationAngleToPlaySound)
			{
				rotationSoundPlaying = true;
				SimpleSoundPlayer.main.PlaySound("rotation", OnRotationSoundFinished, 0.1f);
			}
		}

		private void OnRotationSoundFinished()
		{
			rotationSoundPlaying = false;
		}
	}
}
