using System.Collections.Generic;
using System.IO;
using BehaviorDesigner.Runtime;
using Core.Cameras;
using Game;
using Game.Field;
using Game.Foods;
using Game.Ships;
using Game.Ships.NPC;
using Game.Ships.User;
using Game.Simulation;
using Game.Simulation.Events;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The "Location" scene (the level) as laid out in the editor, with the prefabs it uses: the
    /// camera and its viewports, the field, the food, the user ship spawner, the computer ships
    /// with their behaviour trees, the riders, the effects and the minimap.
    /// </summary>
    public static class LocationScene
    {
        /// <summary>
        /// How many behaviour trees the scene hands the simulator for visible computer ships.
        /// </summary>
        const int NpcTrees = 6;

        public static void Build()
        {
            ConfigValues.Create();
            Sounds.Create();

            var camera = Example.Build.Object("Main Camera");
            camera.tag = "MainCamera";
            // A z of -10 puts the orthographic camera in front of sprites at z 0; orthographicSize
            // 12 is half the view height, so 24 units are seen vertically.
            camera.transform.position = new Vector3(0, 0, -10);
            var cam = camera.AddComponent<Camera>();
            cam.orthographic = true;
            cam.orthographicSize = 12;
            camera.AddComponent<ShakingFollowCamera>();
            // Two viewports on their own layers, with margins 6 and 3; the user weapon below masks
            // the CameraViewport layer.
            Viewport("UserViewport", 6, Layers.CameraViewport);
            Viewport("NPCViewport", 3, Layers.NPCViewport);
            MiniMap(camera.transform);

            RiderAssets.CreateSpawner();
            var effects = Example.Build.Object("TempElements").AddComponent<TempElementsManager>();
            effects.effectPrefab = EffectPrefab();

            var background = Example.Build.Object("Background").AddComponent<Background>();
            // A 30-unit tile becomes a 3000 by 3000 pixel blank, and the background's tile width
            // and height are set to the same 30.
            background.areaTilePrefab = Tile("AreaTile", 30);
            background.areaTileWidth = 30;
            background.areaTileHeight = 30;
            background.borderCornerTilePrefab = Tile("BorderCorner", 6);
            background.borderEdgeTilePrefab = Tile("BorderEdge", 6);
            background.borderTileSize = 6;
            background.fencePrefab = FencePrefab();

            var area = Example.Build.Object("MovingArea").AddComponent<MovingArea>();
            area.zonePrefab = ZonePrefab();
            area.obstacleStaticSchemeSettigns = Schemes("static");
            area.obstacleMovingSchemeSettigns = Schemes("moving");

            var environment = Example.Build.Object("Environment");
            environment.AddComponent<Game.Environment>();
            // Only Environment is added, yet FoodSpawner, Morgue and Simulator are read back from
            // the same object, so they must come with it.
            var foodSpawner = environment.GetComponent<FoodSpawner>();
            foodSpawner.staticFoodPrefab = FoodPrefab<StaticFood>("StaticFood");
            foodSpawner.movingFoodPrefab = MovingFoodPrefab();
            foodSpawner.obstacleLayers = Layers.Mask(Layers.Obstacle, Layers.Border);
            var morgue = environment.GetComponent<Morgue>();
            morgue.shipFoodPrefab = FoodPrefab<ShipFood>("ShipFood");
            morgue.foodPoolSize = 100;

            var simulator = environment.GetComponent<Simulator>();
            simulator.npcShipPrefab = ShipPrefab<NPCShip>("NPCShip");
            simulator.npcWeaponPrefab = WeaponPrefab<Weapon>("NPCWeapon");
            // Thirteen mace sprites, mace0 to mace12; the user spawner gets its own separate set
            // of thirteen.
            simulator.npcWeaponSprites = Example.Build.Blanks("mace", 13);
            simulator.shipNames = new[] {
                "Orca", "Comet", "Nova", "Raven", "Blaze", "Drift", "Ember", "Frost", "Gale", "Hawk",
                "Iris", "Jade", "Kite", "Lynx", "Mako", "Nyx", "Onyx", "Pike", "Quill", "Rook"
            };
            simulator.npcBehaviors = new List<BehaviorTree>();
            // One tree object per NpcTrees, named NPCBehavior1 to NPCBehavior6 and parented to the
            // environment.
            for (int i = 0; i < NpcTrees; i++)
            {
                var treeObject = Example.Build.Object("NPCBehavior" + (i + 1), environment.transform);
                simulator.npcBehaviors.Add(Trees.Npc(treeObject));
            }
            // RandomEvents runs first as the argument, adding its three event components to the
            // environment before the simulation tree is built.
            Trees.Simulation(environment, RandomEvents(environment));

            var spawner = Example.Build.Object("UserShipSpawner").AddComponent<UserShipSpawner>();
            spawner.userShipsPrefabs = new[] { ShipPrefab<UserShip>("UserShip") };
            var userWeapon = WeaponPrefab<UserWeapon>("UserWeapon");
            userWeapon.markerPrefab = MarkerPrefab();
            userWeapon.cameraViewportLayer = Layers.Mask(Layers.CameraViewport);
            spawner.userWeaponPrefabs = new[] { userWeapon };
            spawner.userWeaponSprites = Example.Build.Blanks("mace", 13);
            spawner.obstaclesLayers = Layers.Mask(Layers.Obstacle, Layers.Border);
            spawner.shipLayers = Layers.Mask(Layers.Ship);

            Example.Build.Object("HUD").AddComponent<Game.UI.HUD.GameOverHandler>();
        }

        /// <summary>
        /// The collider is read back, not added, so it must come with CameraViewport; as a trigger
        /// it reports overlaps without pushing anything.
        /// </summary>
        static void Viewport(string name, float margin, string layer)
        {
            var viewport = Example.Build.Object(name, null, layer).AddComponent<CameraViewport>();
            viewport.margin = margin;
            viewport.GetComponent<BoxCollider2D>().isTrigger = true;
        }

        static void MiniMap(Transform camera)
        {
            // As a child of the camera, the minimap follows it; the user marker's order of 100 is
            // the highest sorting order set in this file.
            var map = Example.Build.Object("MiniMap", camera).AddComponent<MiniMap>();
            map.userShipMarker = Example.Build.Sprite("UserShipMarker", map.transform, 0.3f, 100);
            var marker = Host.Prefab("MiniMapObstacle");
            marker.AddComponent<SpriteRenderer>().sprite = Example.Build.Blank("minimap_obstacle", 0.2f, 0.2f);
            map.miniMapObstaclePrefab = marker.transform;
        }

        static RandomEvent[] RandomEvents(GameObject environment)
        {
            var addPoints = environment.AddComponent<AddPointsToShipsEvent>();
            // The weights 50, 30 and 20 add up to 100.
            addPoints.probability = 50;
            var killRandom = environment.AddComponent<KillRandomShipEvent>();
            killRandom.probability = 30;
            var killLeader = environment.AddComponent<KillLeaderShipEvent>();
            killLeader.probability = 20;
            return new RandomEvent[] { addPoints, killRandom, killLeader };
        }

        /// <summary>
        /// The obstacle layouts shipped in src/Game/Field/Schemes, as text assets.
        /// </summary>
        static TextAsset[] Schemes(string kind)
        {
            var assets = new List<TextAsset>();
            // Looks in a Schemes folder next to the running program, where kind selects files such
            // as static*.txt; Directory.GetFiles throws if the folder is missing.
            string folder = Path.Combine(System.AppContext.BaseDirectory, "Schemes");
            foreach (string file in Directory.GetFiles(folder, kind + "*.txt"))
            {
                assets.Add(new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) });
            }
            // GetFiles gives no set order, so the names are sorted ordinally to keep the array
            // stable; static10 therefore sorts before static2.
            assets.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
            return assets.ToArray();
        }

        #region Prefabs

        static SpriteRenderer Tile(string name, float size)
        {
            var tile = Host.Prefab(name).AddComponent<SpriteRenderer>();
            tile.sprite = Example.Build.Blank(name, size, size);
            return tile;
        }

        static Fence FencePrefab()
        {
            var go = Host.Prefab("Fence");
            go.layer = LayerMask.NameToLayer(Layers.Border);
            go.tag = "Border";
            var fence = go.AddComponent<Fence>();
            // The box collider must come with Fence; it is set to 2 by 1 units.
            go.GetComponent<BoxCollider2D>().size = new Vector2(2, 1);
            return fence;
        }

        static MovingAreaZone ZonePrefab()
        {
            var go = Host.Prefab("Zone");
            go.layer = LayerMask.NameToLayer(Layers.Zone);
            var zone = go.AddComponent<MovingAreaZone>();
            // Zones are triggers on the Zone layer; static obstacles get radius 2.5 and moving
            // ones 1.5.
            go.GetComponent<BoxCollider2D>().isTrigger = true;
            zone.obstaclePrefab = ObstaclePrefab("Obstacle", 2.5f, false);
            zone.movingObstaclePrefab = ObstaclePrefab("MovingObstacle", 1.5f, true);
            return zone;
        }

        static Obstacle ObstaclePrefab(string name, float radius, bool moving)
        {
            var go = Host.Prefab(name);
            go.layer = LayerMask.NameToLayer(Layers.Obstacle);
            go.tag = "Obstacle";
            var obstacle = go.AddComponent<Obstacle>();
            go.AddComponent<CircleCollider2D>().radius = radius;
            if (moving)
            {
                // Only moving obstacles get a body, with a mass of 10 and a drag of 1.
                var body = go.AddComponent<Rigidbody2D>();
                body.mass = 10;
                body.drag = 1;
            }
            // The sprite's side is the diameter, so radius 2.5 gives a 5-unit, 500-pixel blank.
            Example.Build.Sprite(name + "Sprite", go.transform, radius * 2);
            return obstacle;
        }

        static T FoodPrefab<T>(string name) where T : StaticFood
        {
            var go = Host.Prefab(name);
            go.layer = LayerMask.NameToLayer(Layers.Food);
            go.tag = "Food";
            go.AddComponent<SpriteRenderer>();
            var food = go.AddComponent<T>();
            // The collider must come with T; a radius of 0.5 as a trigger lets food overlap other
            // colliders without a physical push.
            var collider = go.GetComponent<CircleCollider2D>();
            collider.radius = 0.5f;
            collider.isTrigger = true;
            food.foodSprites = Example.Build.Blanks(name, 3);
            return food;
        }

        static MovingFood MovingFoodPrefab()
        {
            var go = Host.Prefab("MovingFood");
            go.layer = LayerMask.NameToLayer(Layers.Food);
            go.tag = "Food";
            var food = go.AddComponent<MovingFood>();
            var collider = go.GetComponent<CircleCollider2D>();
            collider.radius = 0.5f;
            collider.isTrigger = true;
            var engine = go.GetComponent<MovingFoodEngine>();
            engine.evadeMaxPredictionTime = 1;
            engine.obstacleLayers = Layers.Mask(Layers.Obstacle, Layers.Border);
            engine.avoidObstacleSideRaysLength = 3;
            engine.avoidObstacleSideRaysAngle = 30;
            go.AddComponent<MovingFoodBrain>().shipLayerMask = Layers.Mask(Layers.Ship, Layers.NewShip);
            var view = Example.Build.Sprite("View", go.transform, 1);
            view.gameObject.AddComponent<MovingFoodRenderer>();
            return food;
        }

        static Effect EffectPrefab()
        {
            var go = Host.Prefab("DeathEffect");
            var effect = go.AddComponent<Effect>();
            // main is a struct handle, yet setting its duration writes through to the particle
            // system.
            var main = go.GetComponent<ParticleSystem>().main;
            main.duration = 1;
            Example.Build.Sprite("Burst", go.transform, 3);
            return effect;
        }

        static WeaponMarker MarkerPrefab()
        {
            var go = Host.Prefab("WeaponMarker");
            var marker = go.AddComponent<WeaponMarker>();
            Example.Build.Sprite("Arrow", go.transform, 1, 50);
            return marker;
        }

        /// <summary>
        /// A ship with its tail, radar, name label and lightning; the weapon prefab is set by
        /// whoever creates the ship.
        /// </summary>
        static T ShipPrefab<T>(string name) where T : Ship
        {
            var go = Host.Prefab(name);
            go.tag = "Ship";
            go.layer = LayerMask.NameToLayer(Layers.Ship);
            var ship = go.AddComponent<T>();
            // ShipBirthState and HingeJoint2D are read back, so they come with T; the hinge anchor
            // at (-1, 0) lies on the edge of the radius-1 collider.
            go.GetComponent<ShipBirthState>().enabled = false;
            go.GetComponent<HingeJoint2D>().anchor = new Vector2(-1, 0);
            go.AddComponent<CircleCollider2D>().radius = 1;
            go.AddComponent<ShipPartLayer>();

            Example.Build.Sprite("Body", go.transform, 2, 5);
            Example.Build.Object("Lightning", go.transform).AddComponent<_2dxFX_LightningBolt>().enabled = false;
            var label = Example.Build.Object("Name", go.transform);
            // The name label floats 2 units above the ship and draws at order 20, over the body's
            // order of 5.
            label.transform.localPosition = new Vector3(0, 2);
            label.AddComponent<MeshRenderer>();
            label.AddComponent<TextMesh>();
            var nameText = label.AddComponent<ShipNameText>();
            nameText.sortingLayer = "Default";
            nameText.orderInLayer = 20;

            // The tail and radar prefabs are built afresh for each call, so UserShip and NPCShip
            // each hold their own.
            ship.tailPrefab = TailPrefab();
            ship.radarPrefab = RadarPrefab();
            ship.volumeRadius = 2;
            return ship;
        }

        static Tail TailPrefab()
        {
            var go = Host.Prefab("Tail");
            var tail = go.AddComponent<Tail>();
            // The line renderer comes with Tail and needs a material to draw; the Sprites/Default
            // shader is looked up by name.
            go.GetComponent<LineRenderer>().material = new Material(Shader.Find("Sprites/Default"));
            tail.sortingOrder = 1;
            tail.tailSectionPrefab = SectionPrefab<TailSection>("TailSection");
            tail.lastTailSectionPrefab = SectionPrefab<LastTailSection>("LastTailSection");
            // Only the last section gets a hinge joint, on top of what SectionPrefab adds.
            tail.lastTailSectionPrefab.gameObject.AddComponent<HingeJoint2D>();
            // Chain sprites of 0.6 units match the section sprite and the 0.3-radius collider,
            // whose diameter is 0.6.
            tail.tailSectionSprites = Example.Build.Blanks("chain", 3, 0.6f);
            return tail;
        }

        static T SectionPrefab<T>(string name) where T : TailSection
        {
            var go = Host.Prefab(name);
            go.tag = "Tail";
            go.layer = LayerMask.NameToLayer(Layers.Tail);
            Example.Build.Sprite("Chain", go.transform, 0.6f, 2);
            go.AddComponent<Rigidbody2D>();
            go.AddComponent<CircleCollider2D>().radius = 0.3f;
            return go.AddComponent<T>();
        }

        static Radar RadarPrefab()
        {
            var go = Host.Prefab("Radar");
            // The radar starts on InactiveRadar, which Layers.Setup pairs with no layer.
            go.layer = LayerMask.NameToLayer(Layers.InactiveRadar);
            var radar = go.AddComponent<Radar>();
            go.GetComponent<CircleCollider2D>().radius = 0.5f;
            Example.Build.Sprite("RadarSprite", go.transform, 1, 3);
            return radar;
        }

        static T WeaponPrefab<T>(string name) where T : Weapon
        {
            var go = Host.Prefab(name);
            go.tag = "Weapon";
            go.layer = LayerMask.NameToLayer(Layers.Weapon);
            var weapon = go.AddComponent<T>();
            go.AddComponent<CircleCollider2D>().radius = 0.5f;
            go.AddComponent<ShipPartLayer>();
            Example.Build.Sprite("Mace", go.transform, 1, 4);
            // The Attach child sits on AttachWeapon with a 0.8 trigger, reaching 0.3 beyond the
            // mace's 0.5 collider; Layers lets that layer touch Ship, NewShip and Tail.
            var attach = Example.Build.Object("Attach", go.transform, Layers.AttachWeapon);
            var trigger = attach.AddComponent<CircleCollider2D>();
            trigger.radius = 0.8f;
            trigger.isTrigger = true;
            attach.AddComponent<AttachWeapon>();
            return weapon;
        }

        #endregion
    }
}
