/*
 * Plays the jobs of the level scene through a Play object and its player's stick and fire button,
 * then checks the world through found objects, Game.Environment.main, its simulator and the text
 * log in play.text. Level starts a session with zero played sessions, so the user ship begins at
 * the centre, sets godMode and lets the given time pass. SteerTowards imitates a player chasing a
 * target, Die places a computer ship's weapon on the user ship and returns the game over line, and
 * Ones counts the obstacle cells of a scheme file. The tests cover the field, food, the user's
 * weapon, kills and game over, obstacles, the leaderboard, bots and riders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Core;
using Core.Security;
using Game;
using Game.Field;
using Game.Foods;
using Game.Profiles;
using Game.Ships.NPC;
using Game.Ships.User;
using Game.Simulation;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// The jobs of the level, played with the stick and the fire button.
    /// </summary>
    public class LevelJobTests
    {
        /// <summary>
        /// Read afresh on each use, since each new Play makes a new ship; after the user ship dies
        /// it reads as null, as Die asserts.
        /// </summary>
        static UserShip user => Game.Environment.main.userShip;

        /// <summary>
        /// The level after the given time, with the user ship starting at the centre; it can't be
        /// killed.
        /// </summary>
        static Play Level(float seconds)
        {
            // Zero played sessions keeps the start at the centre;
            // LevelStartsAreCountedInTheSavedProfile shows a later session does not start there.
            Profile.main.totalPlayedSessions = 0;
            var play = new Play("Location");
            // Set before any time passes, so nothing can kill the ship while the level warms up.
            user.godMode = true;
            play.player.Wait(seconds);
            return play;
        }

        /// <summary>
        /// Steers at the target each tenth of a second until the condition holds, as a player
        /// would; false if it never did.
        /// </summary>
        static bool SteerTowards(Play play, Func<Vector3> target, Func<bool> done, float seconds = 10)
        {
            // The loop stops as soon as done holds; done is asked once more after it, so a
            // condition met on the last step still counts. With the default 10 seconds that is
            // about a hundred steps.
            for (float t = 0; t < seconds && !done(); t += 0.1f)
            {
                // The direction is taken from the ship's current position each step, so a moving
                // target is followed.
                Vector3 direction = target() - user.position;
                play.player.Stick(direction.x, direction.y);
                play.player.Wait(0.1f);
            }
            return done();
        }

        static int Ones(string scheme)
        {
            // Reads the scheme file copied next to the test assembly; the first four lines are
            // skipped, and each '1' in the rest is a cell the tests expect one obstacle for.
            string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Schemes", scheme + ".txt"));
            return lines.Skip(4).Sum(line => line.Count(c => c == '1'));
        }

        [Fact]
        public void FieldHasFencesAndTheSchemesObstaclesMarkedOnTheMinimap()
        {
            Level(0.2f);
            // The field is closed by four fences.
            Assert.Equal(4, Object.FindObjectsOfType<Fence>().Length);
            int obstacles = Object.FindObjectsOfType<Obstacle>().Length;
            // The level holds one obstacle for each marked cell of the static and moving schemes
            // together.
            Assert.Equal(Ones("static1") + Ones("moving1"), obstacles);
            // The minimap has a child for each obstacle and one more.
            Assert.Equal(obstacles + 1, Object.FindObjectOfType<MiniMap>().transform.childCount);
            Assert.True(Background.Instance.GetGameFieldBounds().Contains(user.position));
        }

        [Fact]
        public void FoodIsStockedEatenAndTakenBackByItsPool()
        {
            var play = Level(3);
            // Whether each eaten piece was back in its pool, hidden, as it was eaten; a zone may
            // take it out again at once.
            var eaten = new List<bool>();
            // ShipFood derives from StaticFood and is dropped here, so only the stocked food is
            // watched.
            StaticFood[] stock = Object.FindObjectsOfType<StaticFood>().Where(f => !(f is ShipFood)).ToArray();
            foreach (StaticFood food in stock)
            {
                // The state is taken at the moment of the event: hidden and parented under the
                // object named StaticFood.
                food.OnEaten += f => eaten.Add(!f.gameObject.activeSelf && f.transform.parent.name == "StaticFood");
            }
            // Squared distances keep the same order as distances, so the nearest piece comes
            // first.
            StaticFood nearest = stock.OrderBy(f => (f.transform.position - user.position).sqrMagnitude).First();
            int points = user.totalPoints.value;

            // The eat sound in the log marks that some piece was eaten; it need not be the nearest
            // one.
            Assert.True(SteerTowards(play, () => nearest.transform.position, () => play.text.Contains("[sound] eat_static_food")));
            Assert.True(user.totalPoints.value > points);
            Assert.True(eaten.Last());
        }

        [Fact]
        public void MovingFoodRunsFromANearbyShip()
        {
            Level(3);
            MovingFood food = Object.FindObjectsOfType<MovingFood>().OrderBy(f => (f.transform.position - user.position).sqrMagnitude).First();
            // The ship is put 3 units to the right of the food.
            user.position = food.transform.position + new Vector3(3, 0);
            Vector3 start = food.transform.position;
            Host.Run(1);
            // The food got further away than the 3 units it started at.
            Assert.True((food.transform.position - user.position).magnitude > 3.5f);
            // start - user is (-3, 0), so a positive dot product means the food moved left, away
            // from the ship.
            Assert.True(Vector3.Dot(food.transform.position - start, start - user.position) > 0);
        }

        [Fact]
        public void UserShipSpawnsSteersThrowsItsWeaponAndGetsItBack()
        {
            Profile.main.totalPlayedSessions = 0;
            var play = Level(0.2f);
            // With zero played sessions the ship spawns at the centre, visible and in its birth
            // state.
            Assert.Equal(Vector3.zero, user.position);
            Assert.True(user.visible && user.birthState.enabled);

            play.player.Stick(1, 0);
            play.player.Wait(2);
            // Two seconds of full right stick take the ship more than 10 units to the right.
            Assert.True(user.position.x > 10);
            play.player.Fire();
            play.player.FireUp();
            // Fire then FireUp throws the weapon, leaving it detached from the ship.
            Assert.True(user.weaponDetached);
            Assert.Contains("[sound] shoot", play.text);

            // Steering onto the thrown weapon takes it back, and the fire button is shown again.
            Assert.True(SteerTowards(play, () => user.weapon.position, () => !user.weaponDetached));
            Assert.Contains("[fire button shown]", play.text);
        }

        [Fact]
        public void KillsLeaveCorpseFoodAndTheUsersDeathEndsTheGame()
        {
            Profile.main.userPassTutorial = true;
            Profile.main.totalPlayedSessions = 0;
            Profile.main.bestPoints = new EncryptedInt(0);
            var play = new Play("Home");
            // A new account of the sign-in service, so that its boards hold this test's scores alone.
            Social.Active = new PlayGamesPlatform();
            // The empty callback is enough; the sign-in result is not checked.
            Social.localUser.Authenticate(signedIn => { });
            play.player.Click("Play");
            // Kept alive until it is meant to die, whatever a computer ship does meanwhile.
            user.godMode = true;
            play.player.Wait(3.5f);
            Simulator simulator = Game.Environment.main.simulator;
            // A hidden computer ship is made visible, set attacking and placed on the user ship's
            // weapon, which kills it within a tenth of a second.
            NPCShip victim = simulator.GetRandomInvisibleShip();
            victim.MakeVisible();
            victim.PerfromAttack();
            victim.position = user.weapon.position;
            play.player.Wait(0.1f);
            // The kill is counted in the log, and the victim is hidden.
            Assert.Contains("[kills] 1", play.text);
            Assert.False(victim.visible);
            // Ruined for reuse, with its thrown weapon back on the end of its tail.
            Assert.False(victim.weaponDetached);
            // Maximum drag on its weapon's rigid body shows the weapon was reset to its resting
            // state.
            Assert.Equal(victim.weapon.rigidBodyMaxDrag, victim.weapon.rigidBody.drag);
            Vector3 anchor = victim.position + Core.Math.VectorMath2D.RotateAroundOrigin(victim.tailAnchor, victim.orientation);
            // The tail end lies (segments - 1) section lengths from the tail anchor, rotated with
            // the ship, checked to 3 decimals.
            Assert.Equal((Config.main.tailTotalSegments - 1) * Config.main.tailSectionLength, (victim.tailEndPosition - anchor).magnitude, 3);
            // The weapon sits one volume radius beyond the tail end.
            Assert.Equal(victim.weapon.volumeRadius, (victim.weapon.position - victim.tailEndPosition).magnitude, 3);
            // The kill left at least one active piece of corpse food.
            Assert.Contains(Object.FindObjectsOfType<ShipFood>(), food => food.gameObject.activeSelf);

            user.godMode = false;
            Match over = Die(play);
            Assert.Equal("Home", SceneManager.GetActiveScene().name);
            string points = over.Groups[1].Value;
            // This was the first scored game, so the last and best points are the same number.
            Assert.Contains("LastPoints: " + points + "\n  BestPoints: " + points + "\n", play.player.Show());
            play.player.Click("Leaderboard");
            // The boards show the points, kills and time from the game over line.
            Assert.Contains("board_highscore: " + points + "\n  board_kills: " + over.Groups[2] + "\n  board_time: " + over.Groups[3] + "\n", play.text);

            play.player.Click("Play");
            // The new ship is waited out of its birth state before it dies.
            play.player.Wait(Config.main.shipBirthDuration + 0.5f);
            string poorer = Die(play).Groups[1].Value;
            // The second game scored less, so the best points stay those of the first game.
            Assert.True(int.Parse(poorer) < int.Parse(points));
            Assert.Contains("LastPoints: " + poorer + "\n  BestPoints: " + points + "\n", play.player.Show());
        }

        /// <summary>
        /// Puts a computer ship's weapon on the user ship and waits for the game over message.
        /// </summary>
        static Match Die(Play play)
        {
            NPCShip killer = Game.Environment.main.simulator.GetRandomInvisibleShip();
            killer.MakeVisible();
            // Moves the whole ship by the offset from its weapon to the user ship, which puts the
            // weapon exactly on the user.
            killer.position += user.position - killer.weapon.position;
            play.player.Wait(0.1f);
            // The dead user ship reads as null at once.
            Assert.Null(user);
            play.player.Wait(Game.Environment.main.cooldownBeforeGameOver);
            // The log holds the lines of every game so far, so the last one is taken: group 1 is
            // points, 2 kills, 3 the time in seconds.
            return Regex.Matches(play.text, @"GAME OVER: points (\d+), kills (\d+), mass \d+, time (\d+) s").Last();
        }

        [Fact]
        public void ObstacleTakesPointsAndKillsAShipWithoutItsWeapon()
        {
            var play = Level(3.5f);
            // The first obstacle without a Rigidbody2D, one that does not move.
            Obstacle obstacle = Object.FindObjectsOfType<Obstacle>().First(o => o.GetComponent<Rigidbody2D>() == null);
            // Adding the difference sets the points to exactly 50.
            user.AddPoints(50 - user.totalPoints.value);
            user.orientation = 0;
            // Facing right, 4 units left of the obstacle, and then steered right into it.
            user.position = obstacle.transform.position - new Vector3(4, 0);
            play.player.Stick(1, 0);
            // Frames run until the points change, for at most 50.
            for (int i = 0; i < 50 && user.totalPoints.value == 50; i++)
            {
                Host.Frame();
            }
            // Hitting the obstacle with the weapon on costs 10 points: 50 becomes 40.
            Assert.Equal(40, user.totalPoints.value);
            Host.Frame();
            // The hit throws the ship back, so it now moves left.
            Assert.True(user.velocity.x < 0);

            user.godMode = false;
            // With godMode off, firing throws the weapon, and a ship without its weapon dies on
            // the obstacle.
            play.player.Fire();
            Assert.True(SteerTowards(play, () => obstacle.transform.position, () => user == null, 3));
        }

        [Fact]
        public void LeaderboardListsTheLeadersAndTheUsersRow()
        {
            var play = Level(1);
            // The dump line reads like "leaders: a 30, b 20 ... me 5".
            string leaders = play.player.Show().Split('\n').First(line => line.StartsWith("leaders: "));
            // Substring(9) drops "leaders: "; the part before " ... " is split into entries, and
            // each score is the second word of its entry.
            int[] scores = leaders.Substring(9).Split(" ... ")[0].Split(", ").Select(entry => int.Parse(entry.Split(' ')[1])).ToArray();
            Assert.Equal(Config.main.totalLeadersInLeaderboard, scores.Length);
            Assert.Equal(scores.OrderByDescending(s => s), scores);
            // The user's own row, name and points, follows the leaders after " ... ".
            Assert.EndsWith(" ... " + user.name + " " + user.totalPoints, leaders.TrimEnd());
        }

        [Fact]
        public void BotsAppearNearTheUserAndAreHiddenWhenTheUserMovesAway()
        {
            var play = Level(2);
            Simulator simulator = Game.Environment.main.simulator;
            // Only the visible ships of all those on the level.
            NPCShip[] shown = Enumerable.Range(0, simulator.totalShipsOnLevel).Select(simulator.GetShipOnLevel).Where(s => s.visible).ToArray();
            // One or two bots are shown near the user after two seconds.
            Assert.InRange(shown.Length, 1, 2);
            Assert.Contains("in view: " + shown[0].name, play.player.Show());

            user.position = new Vector3(100, 100);
            play.player.Wait(1);
            // Far away, at least one of the shown bots is hidden again.
            Assert.Contains(shown, ship => !ship.visible);
        }

        [Fact]
        public void BotsAttackOnceTheNoviceTimeIsOver()
        {
            var play = Level(0.2f);
            user.godMode = true;
            play.player.Wait(Config.main.maxNoviceStateDuration);
            Simulator simulator = Game.Environment.main.simulator;
            Assert.False(simulator.noviceState);
            bool attacked = false;
            // Up to 300 tenths, so 30 seconds of play, to see a visible bot throw its weapon.
            for (int i = 0; i < 300 && !attacked; i++)
            {
                play.player.Wait(0.1f);
                attacked = Enumerable.Range(0, simulator.totalShipsOnLevel).Select(simulator.GetShipOnLevel).Any(s => s.visible && s.weaponDetached);
            }
            Assert.True(attacked);
        }

        [Fact]
        public void LevelStartsAreCountedInTheSavedProfile()
        {
            // One session short of the count, so this start still begins at the centre.
            Profile.main.totalPlayedSessions = Config.main.totalEnjoyWeaponSizeSessions - 1;
            new Play("Location");
            Assert.Equal(Vector3.zero, user.position);
            string path = Path.Combine(Application.persistentDataPath, "profile.dat");
            // The saved file counts this start, one more than before.
            Assert.Equal(Config.main.totalEnjoyWeaponSizeSessions, new ObjectFileStorage<Profile>(path).GetProfile().totalPlayedSessions);

            new Play("Location");
            // The count is now reached, so the next start is no longer at the centre.
            Assert.NotEqual(Vector3.zero, user.position);
        }

        [Fact]
        public void ShipsCarryRidersWearingTheirSets()
        {
            Level(0.5f);
            NPCShip ship = Game.Environment.main.simulator.GetShipOnLevel(0);
            // True includes an inactive rider.
            Rider rider = ship.GetComponentInChildren<Rider>(true);
            Assert.Same(ship.rider, rider);
            Equipment.SetProfile set = rider.riderDataEntity.setProfile;
            // The rider shows the weapon sprite and body colour of its set.
            Assert.Equal(rider.equipment.weaponSprites[set.weaponIndex], rider.equipment.weaponRenderer.sprite);
            Assert.Equal(set.color, rider.equipment.bodyRenderer.color);

            var riders = RiderSpawerAndUpdater.Instance.listBotRiderDataEntity;
            // One rider entry for each ship on the level, plus one more.
            Assert.Equal(Game.Environment.main.simulator.totalShipsOnLevel + 1, riders.Count);
            // Between 1 and a quarter of the enemy limit, rounded up, carry the right rider set;
            // with a limit of 10 that is 1 to 3.
            Assert.InRange(riders.Count(r => r.riderSetType == RiderSetType.RIGHT_RIDER_SET), 1, (int)Math.Ceiling(Config.main.maxNpcEnemiesOnLevel * 0.25f));
        }
    }
}
