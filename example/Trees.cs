using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Core.BehaviorDesigner;
using Game.Ships.NPC.BehaviorDesigner;
using Game.Ships.NPC.Behaviors;
using Game.Ships.NPC.Behaviors.Actions;
using Game.Simulation.Behaviors.Actions;
using Game.Simulation.BehaviorDesigner;
using Game.Simulation.Events;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The behaviour trees laid out in the editor from the project's tasks: one tree a visible
    /// computer ship, and the level's simulation tree.
    /// </summary>
    public static class Trees
    {
        /// <summary>
        /// Avoids danger while doing one activity: in novice state it only wanders; otherwise it
        /// attacks a ship in view (then gets its weapon back and eats the victim's food), eats food
        /// in view, or wanders.
        /// </summary>
        public static BehaviorTree Npc(GameObject go)
        {
            var tree = go.AddComponent<BehaviorTree>();
            var ship = new SharedNPCShip();
            var victim = new SharedGameObject();
            var food = new SharedGameObject();
            var avoidTarget = new SharedVector3();
            var foodPosition = new SharedVector3();
            var hasFoodToEat = new SharedBool();
            tree.SetVariable("Ship", ship);
            tree.SetVariable("ChanceProbability", new SharedInt());
            tree.SetVariable("Victim", victim);
            tree.SetVariable("Food", food);
            tree.SetVariable("AvoidTarget", avoidTarget);
            tree.SetVariable("KilledShipFoodPosition", foodPosition);
            tree.SetVariable("HasFoodToEat", hasFoodToEat);
            SharedLayerMask ships = Layers.Mask(Layers.Ship);

            var avoidDanger = Sequence(
                new SelectAvoidDangerTarget { ship = ship, targetPosition = avoidTarget, dangerLayer = ships },
                new Seek { ship = ship, targetPosition = avoidTarget });
            var attack = Sequence(
                new FindVictim { ship = ship, victim = victim, shipLayer = ships },
                new PursueVictimShip { ship = ship, victim = victim },
                new Attack { ship = ship, victim = victim },
                new ParallelSelector { Children = {
                    Sequence(
                        new WaitForKilledShipFood { ship = ship, killedShipFoodPosition = foodPosition, hasFoodToEat = hasFoodToEat },
                        new Seek { ship = ship, targetPosition = foodPosition },
                        new StopSearchingKilledShipFood { ship = ship }),
                    Sequence(
                        new AttachWeapontWander { ship = ship },
                        new PursueWeaponShip { ship = ship })
                } });
            var eat = Sequence(
                new FindFood { targetFood = food, foodLayer = (SharedLayerMask)Layers.Mask(Layers.Food) },
                new EatFood { ship = ship, targetFood = food });
            var activity = new Selector { Children = {
                new NoviceModeTimeLimitWander { ship = ship },
                attack,
                eat,
                new TimeLimitWander { ship = ship }
            } };

            tree.RootTask = new ParallelSelector { Children = { avoidDanger, activity } };
            tree.enabled = false;
            return tree;
        }

        /// <summary>
        /// Every frame: hides the computer ships that left the view, maybe performs a random event,
        /// and shows ships near the user.
        /// </summary>
        public static BehaviorTree Simulation(GameObject environment, RandomEvent[] events)
        {
            var tree = environment.AddComponent<BehaviorTree>();
            tree.RootTask = Sequence(
                new HideInvisibleBots { cameraViewportLayer = (SharedLayerMask)Layers.Mask(Layers.CameraViewport) },
                new PerformRandomEvent { events = events },
                new ShowBotsNearUser { obstaclesLayers = (SharedLayerMask)Layers.Mask(Layers.Obstacle, Layers.Border) });
            return tree;
        }

        static Sequence Sequence(params Task[] children)
        {
            var sequence = new Sequence();
            sequence.Children.AddRange(children);
            return sequence;
        }
    }
}
