/*
 * Names the game's physics layers and sets the 2D collision matrix in two passes. Setup first
 * switches off every pairing of the fourteen layers, then switches back on only the pairs listed
 * in touching. Mask turns layer names into the LayerMask that spawners and other components take.
 */
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The project's physics layers and which of them touch each other (the layer collision
    /// matrix of the project settings).
    /// </summary>
    public static class Layers
    {
        public const string Ship = "Ship";
        public const string NewShip = "NewShip";
        public const string Weapon = "Weapon";
        public const string AttachWeapon = "AttachWeapon";
        public const string Tail = "Tail";
        public const string Food = "Food";
        public const string Obstacle = "Obstacle";
        public const string Border = "Border";
        public const string Radar = "Radar";
        public const string InactiveRadar = "InactiveRadar";
        public const string CameraViewport = "CameraViewport";
        public const string NPCViewport = "NPCViewport";
        public const string Zone = "Zone";

        /// <summary>
        /// Default is listed so that Setup cuts it off from every layer too.
        /// </summary>
        static readonly string[] all = {
            "Default", Ship, NewShip, Weapon, AttachWeapon, Tail, Food, Obstacle, Border,
            Radar, InactiveRadar, CameraViewport, NPCViewport, Zone
        };

        /// <summary>
        /// Pairs are unordered because Physics2D applies a setting to both orders. Any pair not
        /// listed stays ignored, including a layer with itself, so two Ship colliders, for example,
        /// do not collide.
        /// </summary>
        static readonly string[][] touching = {
            new[] { Ship, Food }, new[] { Ship, Obstacle }, new[] { Ship, Border },
            new[] { Ship, Weapon }, new[] { Ship, AttachWeapon },
            new[] { NewShip, Food }, new[] { NewShip, Obstacle }, new[] { NewShip, Border },
            new[] { NewShip, AttachWeapon },
            new[] { Weapon, Food }, new[] { Weapon, Obstacle }, new[] { Weapon, Border },
            new[] { Tail, Food }, new[] { Tail, Obstacle }, new[] { Tail, AttachWeapon },
        };

        public static void Setup()
        {
            foreach (string a in all)
            {
                foreach (string b in all)
                {
                    // The a-equals-b passes turn off collisions within each layer.
                    Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer(a), LayerMask.NameToLayer(b), true);
                }
            }
            foreach (string[] pair in touching)
            {
                Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer(pair[0]), LayerMask.NameToLayer(pair[1]), false);
            }
        }

        public static LayerMask Mask(params string[] names)
        {
            return LayerMask.GetMask(names);
        }
    }
}
