/*
 * Event name strings passed to Notify and ListenTo. Senders and listeners match on the exact text,
 * so code should refer to these fields instead of repeating the literals.
 */
using UnityEngine;

namespace Game
{
    public static class GameEvent
    {
        /// <summary>
        /// The fields are public and not readonly, so assigning one at runtime changes the name
        /// that every later sender and listener uses.
        /// </summary>
        public static string GAME_OVER = "Game.Over";
        public static string NPC_SHIPS_AMOUNT_CHANGED = "Game.NpcShipsAmountChanged";
        public static string NPC_SHIPS_DESIRABLE_AMOUNT_CHANGED = "Game.NpcShipsDesirableAmountChanged";

        public static string LEADERS_LIST_UPDATED = "Game.LeadersListUpdated";

        public static string USER_SHIP_LOSING_POINTS = "Game.UserShip.LosingPoints";
        public static string USER_SHIP_STOP_LOSING_POINTS = "Game.UserShip.StopLosingPoints";
        public static string USER_SHIP_POINTS_UPDATED = "Game.UseShip.PointsUpdated";
        public static string USER_SHIP_TIMES_UPDATED = "Game.UseShip.TimesUpdated";
        public static string USER_SHIP_KILLS_UPDATED = "Game.UseShip.KillsUpdated";
        public static string USER_SHIP_RESPAWN = "Game.UserShip.Respawn";

        public static string ADS_REMOVED = "Game.Ads.Removed";
        public static string COINS_AMOUNT_CHANGED = "Game.Coins.AmountChanged";
    
        public static string NEW_OBSTACLE_APPEARED = "Game.Obstacle.Appeared";
    }
}
