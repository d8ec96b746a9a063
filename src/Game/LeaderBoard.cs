/*
 * Keeps the list of ships in play, sorts it by points every frame and broadcasts the top entries,
 * plus the user's own row, through LEADERS_LIST_UPDATED. Ships join and leave through AddShip and
 * RemoveShip. Nothing is published until there are at least totalLeadersInLeaderboard of them. A
 * coroutine started in Awake periodically gives new random scores to top-ranked bots whose game
 * objects are inactive, so the board keeps changing.
 */
using System.Collections;
using System.Collections.Generic;
using Game.Ships;
using UnityEngine;

namespace Game {
    public class LeaderBoard : Core.BaseGameEntity
    {

        private List<Ship> ships;

        private LeaderData[] leadersData;

        void Awake() 
        {
            // Initial capacity is maxVisibleNpc plus one; the list still grows if more ships are
            // added.
            ships = new List<Ship>(Game.Config.main.maxVisibleNpc + 1);
            leadersData = new LeaderData[Game.Config.main.totalLeadersInLeaderboard];

            StartCoroutine(IUpdateScoreForBots());
        }

        public void AddShip(Game.Ships.Ship ship)
        {
            ships.Add(ship);
        }

        public void RemoveShip(Game.Ships.Ship ship) 
        {
            ships.Remove(ship);
        }

        void Update()
        {
            if (ships.Count < Config.main.totalLeadersInLeaderboard) {
                return;
            }

            SortShips();

            LeaderData userLeaderData = null;

            if (Environment.main.userShip != null) 
            {
                userLeaderData = new LeaderData();

                userLeaderData.name = Environment.main.userShip.name;
                userLeaderData.scores = Environment.main.userShip.totalPoints.ToString();
            }
            
            // The user's row is sent separately only when the user is outside the top entries;
            // finding the user among them clears it to null.
            for (int i = 0; i < leadersData.Length; i++) {
                leadersData[i] = new LeaderData();
                leadersData[i].name = ships[i].name;
                leadersData[i].scores = ships[i].totalPoints.ToString();

                if (ships[i] == Environment.main.userShip)
                {
                    userLeaderData = null;
                }
            }

            Notify(GameEvent.LEADERS_LIST_UPDATED, leadersData, userLeaderData);
        }

        public void SortShips() 
        {
            var shipsCount = ships.Count;

            for (int i = 1; i < shipsCount; i++) 
            {
                Ship key = ships[i];
                int j = i - 1;

                // Insertion sort in descending order. A ship moves up only past ships with
                // strictly fewer points, so ties keep their order; for example, points 5, 9, 7
                // become 9, 7, 5.
                while (j >= 0 && key.totalPoints - ships[j].totalPoints > 0)
                {
                    ships[j + 1] = ships[j];
                    j = j - 1;
                }

                ships[j + 1] = key;
            }
        }

        IEnumerator IUpdateScoreForBots() 
        {
            int waitTime = 2;

            while (true) {

                yield return new WaitForSeconds(waitTime);

                // The integer range excludes 3, so every wait after the first is 1 or 2 seconds.
                waitTime = Random.Range(1, 3);

                if (ships.Count < leadersData.Length)
                {
                    continue;
                }

                for (int i = 0; i < leadersData.Length; i++) 
                {
                    Ship ship = ships[i];

                    if (ship == Environment.main.userShip)
                    {
                        continue;
                    }

                    if (Random.value < 0.3f)
                    {
                        continue;
                    }

                    // Only ships whose game object is inactive get new scores; active ships keep
                    // their real points.
                    if (ship.gameObject.activeSelf)
                    {
                        continue;
                    }

                    leadersData[i] = new LeaderData();

                    int randomValue = ship.totalPoints.value;

                    int sign = Random.Range(0, 2) == 0 ? -1 : 1;
                    // Adds or subtracts up to the current value, which gives 0 to twice the score;
                    // for example, 200 with sign -1 and Random.value 0.25 becomes 150. Any result
                    // of 10 or less is replaced by a value from 0 to 99.
                    randomValue += Mathf.RoundToInt(sign * randomValue * Random.value);

                    if (randomValue <= 10)
                    {
                        randomValue = Random.Range(0, 100);
                    }

                    ship.totalPoints.SetValue(randomValue);
                }
            }
        }
    }
    
    public class LeaderData  {
        public string name;
        public string scores;
    }

}
