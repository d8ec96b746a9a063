using System.IO;
using Core;
using UnityEngine;

/// <summary>
/// The player's skin choice, kept in a file in the app's persistent data folder.
/// </summary>
public class PlayerInfo {
    public static readonly PlayerInfo Instance = new PlayerInfo();

    private static string skinsPath => Path.Combine(Application.persistentDataPath, "skins.dat");

    /// <summary>
    /// Null until a skin set has been saved.
    /// </summary>
    public SkinStateData GetSkinsStates() {
        return File.Exists(skinsPath) ? new ObjectFileStorage<SkinStateData>(skinsPath).GetProfile() : null;
    }

    public void SaveSkinsStates(SkinStateData skinStateData) {
        new ObjectFileStorage<SkinStateData>(skinsPath).SaveProfile(skinStateData);
    }
}
