/*
 * Opens the level with its simulation tree stopped and checks the point rules on the leading
 * computer ship. These cover how corpse food splits a dead ship's points, the zero floor and size
 * cap for points and weapon, and a bot that stays visible while its weapon is out.
 */
using System.Linq;
using Game;
using Game.Foods;
using Game.Ships.NPC;
using Game.Simulation;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Rules of the level that the kill and simulation jobs rest on.
    /// </summary>
    public class RulesTests
    {
        /// <summary>
        /// The computer ship with the most points, hidden on a level whose simulation is stopped,
        /// once the corpse food pool has filled for a second.
        /// </summary>
        static NPCShip HiddenShip()
        {
            new Play("Location");
            // Disabling the tree keeps random events from killing or feeding ships while a test
            // inspects them.
            Game.Environment.main.GetComponent<BehaviorDesigner.Runtime.BehaviorTree>().enabled = false;
            Host.Run(1);
            return Game.Environment.main.simulator.GetLeaderShip();
        }

        static ShipFood[] Corpse()
        {
            // Only active food is counted, since inactive pooled objects are also found.
            return Object.FindObjectsOfType<ShipFood>().Where(food => food.gameObject.activeSelf).ToArray();
        }

        [Fact]
        public void CorpseFoodCarriesAFractionOfThePointsOrTheFixedMinimum()
        {
            NPCShip ship = HiddenShip();
            int points = ship.totalPoints.value;
            // With zero points, the corpse carries the fixed minimum and lies within twice the
            // ship's radius of its body.
            ship.AddPoints(-points);
            Game.Environment.main.morgue.DistributePointsFrom(ship);
            ShipFood[] corpse = Corpse();
            Assert.Equal(Config.main.totalPointsForShipWithZeroMassWeapon, corpse.Sum(food => food.points));
            Assert.All(corpse, food => Assert.InRange((food.transform.position - ship.position).magnitude, 0, 2 * ship.volumeRadius));

            // Deactivating the first corpse empties the count before the second distribution.
            foreach (ShipFood food in corpse)
            {
                food.gameObject.SetActive(false);
            }
            ship.AddPoints(points);
            Game.Environment.main.morgue.DistributePointsFrom(ship);
            corpse = Corpse();
            // The share is truncated, and each piece may lose up to a point to rounding. For
            // example, with a share of 500 split into 10 pieces, the sum lies in 490..500. This
            // time the food lies around the weapon.
            int share = (int)(points * Config.main.shipPointsFraction);
            Assert.InRange(corpse.Length, 2, points);
            Assert.InRange(corpse.Sum(food => food.points), share - corpse.Length, share);
            Assert.All(corpse, food => Assert.InRange((food.transform.position - ship.weapon.position).magnitude, 0, 2 * ship.weapon.volumeRadius));
        }

        [Fact]
        public void PointsNeverGoBelowZeroAndTheWeaponStopsGrowing()
        {
            NPCShip ship = HiddenShip();
            // Points clamp at 0, where the weapon's scale is 1. Adding 3000 more after the first
            // 3000 leaves the scale unchanged, so growth has already hit its cap, which lies above
            // 4.
            ship.AddPoints(-1000000);
            Assert.Equal(0, ship.totalPoints.value);
            Assert.Equal(1, ship.weapon.transform.localScale.x);
            ship.AddPoints(3000);
            float largest = ship.weapon.transform.localScale.x;
            ship.AddPoints(3000);
            Assert.Equal(largest, ship.weapon.transform.localScale.x);
            Assert.True(largest > 4);
        }

        [Fact]
        public void ABotOutOfViewStaysWhileItsWeaponIsOut()
        {
            new Play("Location");
            // God mode keeps the user ship alive. Both bots are shown and then moved to (110,
            // 110), and after 0.2 s only the one that attacked is still visible.
            Game.Environment.main.userShip.godMode = true;
            Simulator simulator = Game.Environment.main.simulator;
            NPCShip thrower = simulator.GetRandomInvisibleShip();
            thrower.MakeVisible();
            NPCShip idle = simulator.GetRandomInvisibleShip();
            idle.MakeVisible();
            thrower.PerfromAttack();
            thrower.position = idle.position = new Vector3(110, 110);

            Host.Run(0.2f);
            Assert.True(thrower.visible);
            Assert.False(idle.visible);
        }
    }
}
