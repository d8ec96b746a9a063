/*
 * Spawns rider objects onto ships and chooses each rider's equipment set profile: weapon, garment,
 * tattoo and colour indices plus a colour and a set name. Spawn builds the data entity, runs it
 * through UpdateEquipment, initialises the Rider with the result and records the entity in the
 * shared list. UpdateEquipment copies the player's selected skin for player riders. For other
 * riders it picks either a preset profile from config or a randomised one, based on how many
 * preset riders the list already holds. ReUpdateEquipment reruns the same selection on an existing
 * rider and reinitialises its Equipment.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.Ships;

public class RiderSpawerAndUpdater : MonoBehaviour {
    public static RiderSpawerAndUpdater _instance;
    public RiderScriptableObject config;
    public List<RiderDataEntity> listBotRiderDataEntity = new List<RiderDataEntity>();

    /// <summary>
    /// Falls back to a scene search when accessed before Awake has run; Awake then overwrites the
    /// cached reference with its own object.
    /// </summary>
    public static RiderSpawerAndUpdater Instance {
        get {
            if (_instance == null) {
                _instance = FindObjectOfType<RiderSpawerAndUpdater>();
            }
            return _instance;
        }
    }

    void Awake() {
        _instance = this;
    }

    /// <summary>
    /// The entity goes through UpdateEquipment before rider.Init, so the rider is initialised with
    /// its chosen equipment. Every spawned entity, player or not, is appended to
    /// listBotRiderDataEntity.
    /// </summary>
    public void Spawn(Ship ship, BaseRiderType baseRiderType) {
        RiderDataEntity riderDataEntity = new RiderDataEntity(0, 0);
        riderDataEntity.riderType = baseRiderType;
        GameObject go = (GameObject)Instantiate(Resources.Load("Rider"));
        go.name = "Rider" + riderDataEntity.id;
        Rider rider = go.AddComponent<Rider>();
        ship.rider = rider;
        rider.riderScriptableObject = (RiderScriptableObject)Resources.Load("RiderData");
        rider.riderDataEntity = riderDataEntity;
        riderDataEntity = UpdateEquipment(riderDataEntity);
        rider.Init(riderDataEntity);
        listBotRiderDataEntity.Add(riderDataEntity);

        go.transform.parent = ship.transform;
        // Places the rider at the ship's local origin in x and y while keeping the prefab's own z
        // offset.
        go.transform.localPosition = new Vector3(0, 0, go.transform.localPosition.z);
    }

    int GetCountBasicSetType() {
        return listBotRiderDataEntity.FindAll(item => item.riderSetType == RiderSetType.BASIC_RIDER_SET).Count;
    }

    int GetCountRightSetType() {
        return listBotRiderDataEntity.FindAll(item => item.riderSetType == RiderSetType.RIGHT_RIDER_SET).Count;
    }

    /// <summary>
    /// Takes garment and tattoo from the first config profile and colour from a random profile. The
    /// weapon index is random in 0..12, since Unity's integer Random.Range excludes its maximum.
    /// </summary>
    private RiderDataEntity GetBasicRiderSetType(RiderDataEntity riderDataEntity) {
        Equipment.SetProfile setProfile = config.listSetProfile[0];
        riderDataEntity.setProfile.weaponIndex = Random.Range(0, 13);
        riderDataEntity.setProfile.garmentIndex = setProfile.garmentIndex;
        riderDataEntity.setProfile.tattoIndex = setProfile.tattoIndex;
        setProfile = config.listSetProfile[Random.Range(0, config.listSetProfile.Count)];
        riderDataEntity.setProfile.colourIndex = setProfile.colourIndex;
        riderDataEntity.setProfile.color = setProfile.color;
        riderDataEntity.setProfile.nameSetProfile = Equipment.NameSetProfile.NONE;
        riderDataEntity.riderSetType = RiderSetType.BASIC_RIDER_SET;
        return riderDataEntity;
    }

    private RiderDataEntity GetRightRiderSetType(RiderDataEntity riderDataEntity) {
        // Starts at 1, so the first config profile is never picked as a preset here.
        int idx = Random.Range(1, config.listSetProfile.Count);
        Equipment.SetProfile setProfile = config.listSetProfile[idx];
        riderDataEntity.setProfile.nameSetProfile = setProfile.nameSetProfile;
        riderDataEntity.setProfile.weaponIndex = setProfile.weaponIndex;
        riderDataEntity.setProfile.garmentIndex = setProfile.garmentIndex;
        riderDataEntity.setProfile.tattoIndex = setProfile.tattoIndex;
        riderDataEntity.setProfile.colourIndex = setProfile.colourIndex;
        riderDataEntity.setProfile.color = setProfile.color;
        riderDataEntity.riderSetType = RiderSetType.RIGHT_RIDER_SET;
        return riderDataEntity;
    }

    private RiderDataEntity GetRandomRiderSetType(RiderDataEntity riderDataEntity) {
        // Only colour comes from the chosen profile. Weapon is random in 0..12, and garment and
        // tattoo are random in -1..8. The set name is then found by matching those three indices.
        int idx = Random.Range(0, config.listSetProfile.Count);
        Equipment.SetProfile setProfile = config.listSetProfile[idx];
        riderDataEntity.setProfile.weaponIndex = Random.Range(0, 13);
        riderDataEntity.setProfile.garmentIndex = Random.Range(-1, 9);
        riderDataEntity.setProfile.tattoIndex = Random.Range(-1, 9);
        riderDataEntity.setProfile.colourIndex = setProfile.colourIndex;
        riderDataEntity.setProfile.color = setProfile.color;
        riderDataEntity.setProfile.nameSetProfile = GetNameSetProfileSetProfileBySetProfileParams(riderDataEntity.setProfile);
        riderDataEntity.riderSetType = RiderSetType.RANDOM_RIDER_SET;
        return riderDataEntity;
    }

    /// <summary>
    /// Linear search returning the first config profile whose weapon, garment and tattoo indices
    /// all match; colour is ignored. Returns NONE when nothing matches.
    /// </summary>
    public Equipment.NameSetProfile GetNameSetProfileSetProfileBySetProfileParams(Equipment.SetProfile setProfile) {
        for (int i = 0; i < config.listSetProfile.Count; i++) {
            Equipment.SetProfile it = config.listSetProfile[i];
            if (it.weaponIndex == setProfile.weaponIndex &&
                it.garmentIndex == setProfile.garmentIndex &&
                it.tattoIndex == setProfile.tattoIndex) {
                return it.nameSetProfile;
            }
        }
        return Equipment.NameSetProfile.NONE;
    }

    public RiderDataEntity UpdateEquipment(RiderDataEntity riderDataEntity) {
        if (riderDataEntity.riderType == BaseRiderType.PLAYER) {
            SkinStateData skinsStates = PlayerInfo.Instance.GetSkinsStates();
            // With no saved skin state, the entity keeps its existing indices, but the set name
            // below is still recomputed from them.
            if (skinsStates != null) {
                SkinStateData.SkinItemsSelected skinItemsSelected = skinsStates.skinItemsSelected;
                riderDataEntity.setProfile.weaponIndex = skinItemsSelected.weaponIndex;
                riderDataEntity.setProfile.garmentIndex = skinItemsSelected.garmentIndex;
                riderDataEntity.setProfile.tattoIndex = skinItemsSelected.tattoIndex;
                riderDataEntity.setProfile.colourIndex = skinItemsSelected.colourIndex;
                riderDataEntity.setProfile.color = new Color32(
                    (byte)skinItemsSelected.rgbaColor.r,
                    (byte)skinItemsSelected.rgbaColor.g,
                    (byte)skinItemsSelected.rgbaColor.b,
                    (byte)skinItemsSelected.rgbaColor.a
                );
                // A selected colour index of -1 means pick one at random: Random.Range(0, 23)
                // yields 0..22, and the colour is read from the table at that index.
                if (skinItemsSelected.colourIndex == -1) {
                    riderDataEntity.setProfile.colourIndex = Random.Range(0, 23);
                    riderDataEntity.setProfile.color = GetSkinColorByColourIndex(riderDataEntity.setProfile.colourIndex);
                }
                // Indices 23..25 take their colour from the local table rather than from the saved
                // RGBA value.
                if (skinItemsSelected.colourIndex >= 23 && skinItemsSelected.colourIndex < SkinColors.Length) {
                    riderDataEntity.setProfile.color = GetSkinColorByColourIndex(riderDataEntity.setProfile.colourIndex);
                }
            }
            riderDataEntity.setProfile.nameSetProfile = GetNameSetProfileSetProfileBySetProfileParams(riderDataEntity.setProfile);
        } else {
            // Preset profiles are used until their count in the list reaches a quarter of the
            // level's NPC maximum. For example, with a maximum of 20 the threshold is 5.0, so the
            // first five such riders get presets and later ones are randomised.
            if (GetCountRightSetType() < Game.Config.main.maxNpcEnemiesOnLevel * 0.25f) {
                riderDataEntity = GetRightRiderSetType(riderDataEntity);
            } else {
                riderDataEntity = GetRandomRiderSetType(riderDataEntity);
            }
        }
        return riderDataEntity;
    }

    /// <summary>
    /// Hex colour strings, indexed by colour index and converted with Colors.StringToColor.
    /// </summary>
    private static string[] SkinColors = new string[26] {
        "F4F4F4",
        "9A9A9A",
        "FF7878",
        "FF78B8",
        "FF78F4",
        "DA78FF",
        "C478FF",
        "7885FF",
        "78BEFF",
        "0168FB",
        "78EEFF",
        "78FFF4",
        "78FFBE",
        "78FF7E",
        "9BFF78",
        "DAFF78",
        "F4FF78",
        "FFF178",
        "FFDA78",
        "FFC178",
        "FFA478",
        "935C2B",
        "404040",
        "DDA170",
        "CDC79E",
        "FFD048"
    };

    public Color GetSkinColorByColourIndex(int colourIndex) {
        // Any index outside the table, including -1, falls back to the first entry.
        if (SkinColors != null && colourIndex >= 0 && colourIndex < SkinColors.Length) {
            return Colors.StringToColor(SkinColors[colourIndex]);
        } else {
            return Colors.StringToColor(SkinColors[0]);
        }
    }

    /// <summary>
    /// For non-player riders this repeats the set selection, and the counts it checks include
    /// entries already in the list.
    /// </summary>
    public void ReUpdateEquipment(Rider rider) {
        rider.riderDataEntity = UpdateEquipment(rider.riderDataEntity);
        // Caches the Equipment found among the rider's children before reinitialising it with the
        // updated entity.
        if (rider.equipment == null) {
            rider.equipment = rider.GetComponentInChildren<Equipment>();
        }
        rider.equipment.Init(rider);
    }
}
