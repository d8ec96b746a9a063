/*
 * Loads the level with its simulation tree disabled, so only the test shows, kills or feeds
 * computer ships. Level returns the simulator after one frame, Ships lists the ships in the
 * simulator's index order, and Points snapshots each ship's points for before-and-after
 * comparisons. The tests cover ship creation and sorting, the behaviour-tree pool and respawn
 * cooldown, the novice window, and the random kill and feeding events.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Game;
using Game.Ships.NPC;
using Game.Ships.NPC.Behaviors.Actions;
using Game.Simulation;
using Game.Simulation.Events;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The simulator's rules on the level, with the simulation tree stopped so that only the test
    /// shows, kills or feeds computer ships.
    /// </summary>
    public class SimulationTests
    {
        static Simulator Level()
        {
            Host.Reset();
            Example.Scenes.Register();
            SceneManager.LoadScene("Location");
            Game.Environment.main.GetComponent<BehaviorTree>().enabled = false;
            // One frame lets the level create and register its ships.
            Host.Frame();
            return Game.Environment.main.simulator;
        }

        static List<NPCShip> Ships(Simulator simulator)
        {
            // Index order matters: after SortShipsByPoints, index 0 is the leader.
            return Enumerable.Range(0, simulator.totalShipsOnLevel).Select(simulator.GetShipOnLevel).ToList();
        }

        static Dictionary<NPCShip, int> Points(Simulator simulator)
        {
            return Ships(simulator).ToDictionary(ship => ship, ship => ship.totalPoints.value);
        }

        [Fact]
        public void ShipsAreCreatedHiddenRegisteredAndSortedWithTheLeaderFirst()
        {
            Simulator simulator = Level();

            List<NPCShip> ships = Ships(simulator);
            Assert.InRange(ships.Count, Config.main.minNpcEnemiesOnLevel, Config.main.maxNpcEnemiesOnLevel);
            Assert.All(ships, ship =>
            {
                Assert.False(ship.visible);
                Assert.Contains(ship.color, Config.main.shipsColors);
                // Registered before the points came, so the weapon has grown with them.
                Assert.Equal(ship.ConvertPointsToWeaponSize(ship.totalPoints), ship.weapon.transform.localScale.x);
            });
            // The leading ship's points must fall in 4500..4999.
            Assert.InRange(ships.Max(ship => ship.totalPoints.value), 4500, 4999);

            simulator.SortShipsByPoints();
            List<int> points = Ships(simulator).Select(ship => ship.totalPoints.value).ToList();
            Assert.Equal(points.OrderByDescending(p => p), points);
            Assert.Same(simulator.GetShipOnLevel(0), simulator.GetLeaderShip());
        }

        [Fact]
        public void KilledShipReturnsItsTreeAndComesBackAfterTheCooldown()
        {
            Simulator simulator = Level();
            var trees = new List<BehaviorTree>();
            // Popping drains the pool until it returns null, and each tree comes out enabled.
            for (BehaviorTree tree = simulator.PopBehavior(); tree != null; tree = simulator.PopBehavior())
            {
                Assert.True(tree.enabled);
                trees.Add(tree);
            }
            Assert.Equal(simulator.npcBehaviors.Count, trees.Count);

            NPCShip victim = simulator.GetShipOnLevel(0);
            victim.SetBehavior(trees[0]);
            int total = simulator.totalShipsOnLevel;
            // Ship 1 kills ship 0. The victim leaves the level, and its tree is disabled and
            // pooled again, so the next pop returns it and the one after that returns null.
            Game.Environment.main.ProcessShipKilledEvent(victim, simulator.GetShipOnLevel(1), Game.Environment.main.morgue);

            Assert.Equal(total - 1, simulator.totalShipsOnLevel);
            Assert.DoesNotContain(victim, Ships(simulator));
            Assert.False(trees[0].enabled);
            Assert.Same(trees[0], simulator.PopBehavior());
            Assert.Null(simulator.PopBehavior());

            // Just before the minimum cooldown the ship is still gone. By min - 0.1 + max seconds
            // the maximum has surely passed, and the ship is back, hidden, with its size
            // conversion still set.
            Host.Run(Config.main.minCooldownBeforeSpawnShip - 0.1f);
            Assert.DoesNotContain(victim, Ships(simulator));
            Host.Run(Config.main.maxCooldownBeforeSpawnShip);
            Assert.Contains(victim, Ships(simulator));
            Assert.False(victim.visible);
            Assert.NotNull(victim.ConvertPointsToWeaponSize);
        }

        [Fact]
        public void NoviceStateHoldsFromTheUserEntryWithinItsWindow()
        {
            Simulator simulator = Level();
            Assert.NotNull(Game.Environment.main.userShip);
            Assert.True(simulator.noviceState);

            (Config.main.minNoviceStateDuration, Config.main.maxNoviceStateDuration) = (1, 2);
            simulator.OnUserShipEnterLevel();
            Host.Run(0.9f);
            Assert.True(simulator.noviceState);
            Host.Run(1.2f);
            Assert.False(simulator.noviceState);

            simulator.OnUserShipEnterLevel();
            simulator.OnUserShipLeaveLevel();
            Assert.False(simulator.noviceState);
        }

        [Fact]
        public void RandomEventsTouchInvisibleShipsAndKillersGetTheVictimsPoints()
        {
            Simulator simulator = Level();
            GameObject environment = Game.Environment.main.gameObject;
            simulator.SortShipsByPoints();
            // Only the leader and the next two stay invisible.
            List<NPCShip> shown = Ships(simulator).Skip(3).ToList();
            shown.ForEach(ship => ship.EnterCameraViewport());
            Dictionary<NPCShip, int> shownPoints = Points(simulator);
            // Ships 0, 1 and 2 are invisible, and the range (1, 2) can only yield ship 1, so its
            // upper bound is exclusive.
            Assert.Same(simulator.GetShipOnLevel(1), simulator.GetRandomInvisibleShipInRange(1, 2));
            // No invisible ship in the range: any invisible one.
            Assert.Contains(simulator.GetRandomInvisibleShipInRange(3, 10), Ships(simulator).Take(3));

            var kills = new KillShipEvent[] { environment.GetComponent<KillLeaderShipEvent>(), environment.GetComponent<KillRandomShipEvent>() };
            foreach (KillShipEvent kill in kills)
            {
                Dictionary<NPCShip, int> before = Points(simulator);
                NPCShip leader = simulator.GetShipOnLevel(0);
                // The victim is the one ship that disappears, and the leader event must pick ship
                // 0. The killer is the only ship whose points changed, and it gains
                // pointsForKillingShips plus all of the victim's points.
                kill.Perform(simulator);

                NPCShip victim = Assert.Single(before.Keys.Except(Ships(simulator)));
                Assert.DoesNotContain(victim, shown);
                if (kill is KillLeaderShipEvent)
                {
                    Assert.Same(leader, victim);
                }
                NPCShip killer = Assert.Single(Ships(simulator), ship => ship.totalPoints.value != before[ship]);
                Assert.Equal(before[killer] + Config.main.pointsForKillingShips + before[victim], killer.totalPoints.value);
            }

            var addPoints = environment.GetComponent<AddPointsToShipsEvent>();
            int sum = Ships(simulator).Sum(ship => ship.totalPoints.value);
            // The added total falls within min..max - 1, and the shown ships keep their points.
            addPoints.Perform(simulator);
            Assert.InRange(Ships(simulator).Sum(ship => ship.totalPoints.value) - sum,
                addPoints.minPointsAmountToDistribute, addPoints.maxPointsAmountToDistribute - 1);
            Assert.All(shown, ship => Assert.Equal(shownPoints[ship], ship.totalPoints.value));

            // The leader is the only hidden ship: there is no killer for it, and nobody dies.
            NPCShip lone = simulator.GetLeaderShip();
            Ships(simulator).Where(ship => ship != lone).ToList().ForEach(ship => ship.EnterCameraViewport());
            Assert.False(lone.visible);
            int total = simulator.totalShipsOnLevel;
            // The 5-second wait makes the test fail, not hang, if Perform never returns when no
            // killer exists.
            Assert.True(System.Threading.Tasks.Task.Run(() => kills[0].Perform(simulator)).Wait(5000));
            Assert.Equal(total, simulator.totalShipsOnLevel);

            // With no event to draw, the simulation tree runs on and performs none.
            var tree = environment.GetComponent<BehaviorTree>();
            ((Sequence)tree.RootTask).Children.OfType<PerformRandomEvent>().Single().events.Value = new RandomEvent[0];
            // The tree runs with an empty event list, and the captured output must not contain an
            // exception.
            var printed = new StringWriter();
            Host.output = printed;
            tree.enabled = true;
            Host.Run(3);
            Assert.DoesNotContain("[exception]", printed.ToString());
        }
    }
}
