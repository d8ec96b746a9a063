using UnityEngine;

/// <summary>
/// The rider sitting on a ship. Added to an instance of the "Rider" resource prefab, whose
/// Equipment shows the rider's set.
/// </summary>
public class Rider : MonoBehaviour {
    public RiderScriptableObject riderScriptableObject;
    public RiderDataEntity riderDataEntity;
    public Equipment equipment;

    public void Init(RiderDataEntity riderDataEntity) {
        this.riderDataEntity = riderDataEntity;
        equipment = GetComponentInChildren<Equipment>();
        equipment.Init(this);
    }
}
