/*
 * Builds the root Config object used by the Home and Location scene builders, which both call
 * Create near their start. It fills the object's public fields with fixed values. The Chance
 * helper turns point and chance pairs into table entries.
 */
using Game;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The Config object of both scenes with the values set in its inspector; the fields left
    /// out keep the defaults written in Config.
    /// </summary>
    public static class ConfigValues
    {
        public static Config Create()
        {
            var config = Build.Object("Config").AddComponent<Config>();
            // Five ascending point thresholds, starting at zero.
            config.weaponSizesPoints = new[] { 0, 100, 300, 600, 1000 };
            config.minNpcEnemiesOnLevel = 20;
            config.maxNpcEnemiesOnLevel = 30;
            config.minVisibleNpc = 1;
            config.maxVisibleNpc = 3;
            // Entries ascend by points, each paired with a chance that also rises, from 10 up to
            // 90.
            config.chanceProbabilityPointsTable = new[] {
                Chance(100, 10), Chance(500, 30), Chance(1500, 60), Chance(100000, 90)
            };
            config.minStaticFoodAmount = 1000;
            config.maxStaticFoodAmount = 1500;
            config.minMovingFoodAmount = 100;
            config.maxMovingFoodAmount = 300;
            // Each distribution's three shares add up to 1.
            config.staticFoodDistribution = new[] { 0.5f, 0.3f, 0.2f };
            config.movingFoodDistribution = new[] { 0.5f, 0.3f, 0.2f };
            config.obstacleByZoneSettings = new MovingZoneObstacleSettings[0];
            config.shipsColors = new[] {
                Color.white, new Color(1f, 0.47f, 0.47f), new Color(0.47f, 0.75f, 1f), new Color(0.47f, 1f, 0.5f),
                new Color(1f, 0.95f, 0.47f), new Color(0.86f, 0.47f, 1f), new Color(1f, 0.64f, 0.47f), new Color(0.6f, 0.6f, 0.6f)
            };
            config.foodColors = new[] {
                new Color(1f, 0.47f, 0.47f), new Color(0.47f, 1f, 0.5f), new Color(0.47f, 0.75f, 1f), new Color(1f, 0.95f, 0.47f)
            };
            // Four ship prices and three weapon prices match the four ship and three weapon store
            // elements that HomeScene lays out; the first of each costs nothing.
            config.shipPrices = new[] { 0, 150, 300, 500 };
            config.weaponPrices = new[] { 0, 100, 250 };
            return config;
        }

        static ChanceProbabilityPointsTable Chance(int points, int chance)
        {
            return new ChanceProbabilityPointsTable { points = points, chance = chance };
        }
    }
}
