using System;

/// <summary>
/// The player's saved skin choice: the set's indices and its colour as 0-255 RGBA values.
/// </summary>
[Serializable]
public class SkinStateData {
    public SkinItemsSelected skinItemsSelected = new SkinItemsSelected();

    [Serializable]
    public class SkinItemsSelected {
        public int weaponIndex;
        public int garmentIndex;
        public int tattoIndex;
        /// <summary>
        /// -1 asks for a random palette colour at each spawn.
        /// </summary>
        public int colourIndex;
        public RgbaColor rgbaColor = new RgbaColor();
    }

    [Serializable]
    public class RgbaColor {
        public int r;
        public int g;
        public int b;
        public int a;
    }
}
