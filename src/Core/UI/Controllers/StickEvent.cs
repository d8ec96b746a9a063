/*
 * Constant string keys for stick events: one for release, one for direction change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Core.UI.Controllers
{
	public static class StickEvent {
		public const string STICK_RELEASED = "Stick.Released";
		public const string STICK_DIRECTION_CHANGED = "Stick.Direction.Changed";
	}
}
