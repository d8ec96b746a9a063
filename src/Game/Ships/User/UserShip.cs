/*
 * Drives the player's ship from HUD input. The fire button and stick events map to firing,
 * cancelling the tail search, steering and stopping. Points changes and each whole second of
 * session time are announced as game events. OnEnable subscribes the same four handlers that
 * OnDisable removes, and every enable restarts the session clock.
 */
using Core;
using Core.UI.Controllers;
using Game.Field;
using Game.Profiles;
using UnityEngine;

namespace Game.Ships.User
{
	[RequireComponent(typeof(UserShipEngine))]
	public class UserShip : Ship
	{
		[Tooltip("Indicates that nobody can kill the user ship.")]
		public bool godMode;

		private int lastUpdatedSessionTime;

		public void OnEnable()
		{
			ListenTo(UI.HUD.FireButtonEvent.BUTTON_DOWN, OnFireButtonDown);
			ListenTo(UI.HUD.FireButtonEvent.BUTTON_RELEASED, CancelWeaponSearchForTail);
			ListenTo<Vector2>(StickEvent.STICK_DIRECTION_CHANGED, SetMovingDirection);
			ListenTo(StickEvent.STICK_RELEASED, StopMoving);

			// lastUpdatedSessionTime is not reset here. After a re-enable, the first Update
			// reports second 0 unless the stored value already equals 0.
			currentSessionTime = 0f;
		}

		private void OnDisable()
		{
			Ignore<Vector2>(StickEvent.STICK_DIRECTION_CHANGED, SetMovingDirection);
			Ignore(StickEvent.STICK_RELEASED, StopMoving);
			Ignore(UI.HUD.FireButtonEvent.BUTTON_RELEASED, CancelWeaponSearchForTail);
			Ignore(UI.HUD.FireButtonEvent.BUTTON_DOWN, OnFireButtonDown);
		}

		private void OnFireButtonShow()
		{
			Notify(UI.HUD.FireButtonEvent.BUTTON_SHOW);
		}

		private void OnFireButtonHide()
		{
			Notify(UI.HUD.FireButtonEvent.BUTTON_HIDE);
		}

		private void OnFireButtonDown()
		{
			// The ship fires only while its weapon is attached. The fire button is then hidden,
			// and the AttachWeapon override shows it again when the weapon returns.
			if (!weaponDetached)
			{
				Core.Audio.SimpleSoundPlayer.main.PlaySound("shoot", null, 1f);
				Fire();
				OnFireButtonHide();
			}
		}

		public override void AddPoints(int points)
		{
			base.AddPoints(points);
			// The event carries the new total rather than the points just added.
			Notify(GameEvent.USER_SHIP_POINTS_UPDATED, totalPoints.value);
		}

		protected override void AttachWeapon()
		{
			base.AttachWeapon();
			OnFireButtonShow();
			Core.Audio.SimpleSoundPlayer.main.PlaySound("weapon_back", null, 1f);
		}

		private void Update()
		{
			currentSessionTime += Time.deltaTime;

			// Example: at 2.97 seconds the floor is 2. At 3.01 seconds the floor becomes 3, which
			// differs from 2, so exactly one update goes out per whole second.
			int intCurrentSessionTime = Mathf.FloorToInt(currentSessionTime);
			if (lastUpdatedSessionTime != intCurrentSessionTime)
			{
				Notify(GameEvent.USER_SHIP_TIMES_UPDATED, intCurrentSessionTime);
				lastUpdatedSessionTime = intCurrentSessionTime;
			}
		}
	}
}
