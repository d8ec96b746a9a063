using UnityEngine;

namespace Example
{
    /// <summary>
    /// The skins view of the store: the set on sale and its price.
    /// </summary>
    public static class Skins
    {
        public static EquipmentUi Create(Transform store)
        {
            var skins = Build.Panel("SkinsView", store).AddComponent<EquipmentUi>();
            skins.riderData = RiderAssets.data;
            skins.selectedSetIndex = 1;
            skins.price = 300;
            return skins;
        }
    }
}
