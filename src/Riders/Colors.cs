using System.Globalization;
using UnityEngine;

/// <summary>
/// Colour helpers.
/// </summary>
public static class Colors {
    /// <summary>
    /// "RRGGBB" hex to an opaque colour, e.g. "FF0000" is red.
    /// </summary>
    public static Color StringToColor(string hex) {
        int rgb = int.Parse(hex, NumberStyles.HexNumber);
        return new Color32((byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb, 255);
    }
}
