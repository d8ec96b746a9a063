/*
 * Builds the rider data asset and the rider prefab in code and registers both with the host under
 * the resource names RiderData and Rider. Register must run before CreateSpawner or anything that
 * reads data, because data stays null until then. The spawner receives the same asset as its
 * config.
 */
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The rider prefab and the rider data asset (the equipment sets), loaded as the resources
    /// "Rider" and "RiderData", and the level's rider spawner.
    /// </summary>
    public static class RiderAssets
    {
        /// <summary>
        /// Assigned only by Register; every reader gets this one instance.
        /// </summary>
        public static RiderScriptableObject data { get; private set; }

        public static void Register()
        {
            data = ScriptableObject.CreateInstance<RiderScriptableObject>();
            data.name = "RiderData";
            // Sets are added in this order, so a set's index in listSetProfile is its position
            // here, and Skins refers to its sets by that index; the numbers are the weapon,
            // garment, tattoo and colour indices, in that order.
            data.listSetProfile.Add(Set(Equipment.NameSetProfile.NONE, 0, -1, -1, 0, "F4F4F4"));
            data.listSetProfile.Add(Set(Equipment.NameSetProfile.WARRIOR, 3, 1, 2, 2, "FF7878"));
            data.listSetProfile.Add(Set(Equipment.NameSetProfile.HUNTER, 5, 4, -1, 13, "78FF7E"));
            data.listSetProfile.Add(Set(Equipment.NameSetProfile.GUARD, 8, 6, 5, 9, "0168FB"));
            data.listSetProfile.Add(Set(Equipment.NameSetProfile.ROGUE, 11, 8, 7, 22, "404040"));
            Host.AddResource("RiderData", data);
            Host.AddResource("Rider", RiderPrefab());
        }

        public static void CreateSpawner()
        {
            // The config is the shared data asset itself, so changes to it are seen by the spawner
            // and by every other reader.
            Build.Object("RiderSpawner").AddComponent<RiderSpawerAndUpdater>().config = data;
        }

        static Equipment.SetProfile Set(Equipment.NameSetProfile name, int weapon, int garment, int tattoo, int colour, string hex)
        {
            return new Equipment.SetProfile {
                nameSetProfile = name, weaponIndex = weapon, garmentIndex = garment, tattoIndex = tattoo,
                colourIndex = colour, color = Colors.StringToColor(hex)
            };
        }

        static GameObject RiderPrefab()
        {
            var rider = Host.Prefab("Rider");
            rider.transform.localPosition = new Vector3(0, 0, -1);
            var equipment = Build.Object("Equipment", rider.transform).AddComponent<Equipment>();
            equipment.bodyRenderer = Build.Sprite("RiderBody", equipment.transform, 0.8f, 6);
            equipment.weaponRenderer = Build.Sprite("RiderWeapon", equipment.transform, 0.5f, 7);
            equipment.garmentRenderer = Build.Sprite("RiderGarment", equipment.transform, 0.6f, 7);
            equipment.tattooRenderer = Build.Sprite("RiderTattoo", equipment.transform, 0.3f, 8);
            // The sprite counts must cover the indices used above: weapon indices go up to 11 of
            // 13 sprites, garment up to 8 of 9, and tattoo up to 7 of 9.
            equipment.weaponSprites = Build.Blanks("rider_weapon", 13);
            equipment.garmentSprites = Build.Blanks("garment", 9);
            equipment.tattooSprites = Build.Blanks("tattoo", 9);
            return rider;
        }
    }
}
