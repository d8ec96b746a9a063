using System;

/// <summary>
/// The data of one spawned rider: its equipment set and how the set was chosen.
/// </summary>
[Serializable]
public class RiderDataEntity {
    public int id;
    public BaseRiderType riderType;
    public RiderSetType riderSetType;
    /// <summary>
    /// The rider's own copy, so changing it never touches the configured sets.
    /// </summary>
    public Equipment.SetProfile setProfile = new Equipment.SetProfile();

    public RiderDataEntity(int id, int riderType) {
        this.id = id;
        this.riderType = (BaseRiderType)riderType;
    }
}
