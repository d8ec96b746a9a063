namespace Game.UI.HUD
{
	/// <summary>
	/// Message names of the fire button, matched as exact strings, so senders and listeners should
	/// both use these constants.
	/// </summary>
	public static class FireButtonEvent {
		public const string BUTTON_DOWN = "FireButton.Down";
		public const string BUTTON_RELEASED = "FireButton.Released";
		public const string BUTTON_SHOW = "FireButton.Show";
		public const string BUTTON_HIDE = "FireButton.Hide";
	}
}
