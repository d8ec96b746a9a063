using Core;
using Core.Security;
using FenneRa;
using Game.Profiles;
using UnityEngine.SceneManagement;

namespace Game.UI.HUD
{
	/// <summary>
	/// Ends the game when the user ship is lost: keeps the last and the best points in the profile,
	/// reports the points, kills and time to the leaderboards and goes back to the Home scene.
	/// </summary>
	public class GameOverHandler : BaseGameEntity {

		void Awake ()
		{
			ListenTo<EncryptedInt, EncryptedInt, EncryptedInt, EncryptedInt> (GameEvent.GAME_OVER, OnGameOver);
		}

		void OnDestroy ()
		{
			Ignore<EncryptedInt, EncryptedInt, EncryptedInt, EncryptedInt> (GameEvent.GAME_OVER, OnGameOver);
		}

		private void OnGameOver (EncryptedInt totalPoints, EncryptedInt totalVictims, EncryptedInt mass, EncryptedInt time)
		{
			Profile.main.lastPoints = new EncryptedInt (totalPoints.value);
			if (totalPoints > Profile.main.bestPoints.value)
				Profile.main.bestPoints = new EncryptedInt (totalPoints.value);
			Profile.main.Save ();

			FenneRaInstance.main.progress.ReportHighscore (totalPoints.value);
			FenneRaInstance.main.progress.ReportKills (totalVictims.value);
			FenneRaInstance.main.progress.ReportTime (time.value);

			SceneManager.LoadScene ("Home");
		}
	}
}
