using Core;
using Game;
using Game.Profiles;
using UnityEngine;

/// <summary>
/// The skins view on the home screen: holds the selected set and its price, and buys it.
/// </summary>
public class EquipmentUi : BaseGameEntity {
    private static EquipmentUi _instance;

    [Tooltip("The rider data holding the sets on sale.")]
    public RiderScriptableObject riderData;
    [Tooltip("The index of the selected set in the rider data's listSetProfile.")]
    public int selectedSetIndex;
    [Tooltip("The price in coins of the selected set.")]
    public int price;

    public static EquipmentUi Instance {
        get {
            // This covers access before Awake has run.
            if (_instance == null) {
                _instance = FindObjectOfType<EquipmentUi>();
            }
            return _instance;
        }
    }

    void Awake() {
        _instance = this;
    }

    /// <summary>
    /// Pays for the selected set and saves its indices and colour as the player's skins, which
    /// the next player rider wears. With too few coins nothing changes.
    /// </summary>
    public void BuySelected() {
        if (Profile.main.coins >= price) {
            Profile.main.coins -= price;
            Profile.main.Save();

            Equipment.SetProfile setProfile = riderData.listSetProfile[selectedSetIndex];
            SkinStateData skinStateData = new SkinStateData();
            SkinStateData.SkinItemsSelected skinItemsSelected = skinStateData.skinItemsSelected;
            skinItemsSelected.weaponIndex = setProfile.weaponIndex;
            skinItemsSelected.garmentIndex = setProfile.garmentIndex;
            skinItemsSelected.tattoIndex = setProfile.tattoIndex;
            skinItemsSelected.colourIndex = setProfile.colourIndex;
            Color32 color = setProfile.color;
            skinItemsSelected.rgbaColor.r = color.r;
            skinItemsSelected.rgbaColor.g = color.g;
            skinItemsSelected.rgbaColor.b = color.b;
            skinItemsSelected.rgbaColor.a = color.a;
            PlayerInfo.Instance.SaveSkinsStates(skinStateData);

            Notify(GameEvent.COINS_AMOUNT_CHANGED);
        }
    }
}
