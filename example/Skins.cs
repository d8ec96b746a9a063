using UnityEngine;

namespace Example
{
    /// <summary>
    /// The skins view of the store: the set on sale and its price, with a label that shows them.
    /// </summary>
    public static class Skins
    {
        public static EquipmentUi Create(Transform store)
        {
            var skins = Build.Panel("SkinsView", store).AddComponent<EquipmentUi>();
            skins.riderData = RiderAssets.data;
            skins.selectedSetIndex = 1;
            skins.price = 300;
            Build.Text("SkinSet", skins.transform, skins.riderData.listSetProfile[skins.selectedSetIndex].nameSetProfile + " SET: " + skins.price + " COINS");
            return skins;
        }
    }
}
