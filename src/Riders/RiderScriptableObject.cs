using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rider data asset, loaded from Resources as "RiderData". Entry 0 is the basic set; the
/// bots' predefined sets are the entries after it, so the list needs at least two.
/// </summary>
public class RiderScriptableObject : ScriptableObject {
    [Tooltip("The equipment sets. Entry 0 is the basic set; the others are predefined sets.")]
    public List<Equipment.SetProfile> listSetProfile = new List<Equipment.SetProfile>();
}
