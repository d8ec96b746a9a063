using System;
using UnityEngine;

/// <summary>
/// Shows a rider's equipment set on the "Rider" prefab: each index picks a sprite from its array
/// (-1 means none), and the body is tinted with the set colour.
/// </summary>
public class Equipment : MonoBehaviour {
    /// <summary>
    /// The names of the predefined sets; NONE for a set that matches none of them.
    /// </summary>
    public enum NameSetProfile {
        NONE,
        WARRIOR,
        HUNTER,
        GUARD,
        ROGUE
    }

    /// <summary>
    /// One equipment set: sprite indices, a palette colour index and the colour itself.
    /// </summary>
    [Serializable]
    public class SetProfile {
        public NameSetProfile nameSetProfile;
        public int weaponIndex;
        public int garmentIndex = -1;
        public int tattoIndex = -1;
        public int colourIndex;
        public Color color = Color.white;
    }

    [Tooltip("The renderer showing the weapon.")]
    public SpriteRenderer weaponRenderer;
    [Tooltip("Weapon sprites by weapon index (13 of them).")]
    public Sprite[] weaponSprites;
    [Tooltip("The renderer showing the garment.")]
    public SpriteRenderer garmentRenderer;
    [Tooltip("Garment sprites by garment index (9 of them).")]
    public Sprite[] garmentSprites;
    [Tooltip("The renderer showing the tattoo.")]
    public SpriteRenderer tattooRenderer;
    [Tooltip("Tattoo sprites by tattoo index (9 of them).")]
    public Sprite[] tattooSprites;
    [Tooltip("The renderer tinted with the set colour.")]
    public SpriteRenderer bodyRenderer;

    public void Init(Rider rider) {
        SetProfile setProfile = rider.riderDataEntity.setProfile;
        Show(weaponRenderer, weaponSprites, setProfile.weaponIndex);
        Show(garmentRenderer, garmentSprites, setProfile.garmentIndex);
        Show(tattooRenderer, tattooSprites, setProfile.tattoIndex);
        bodyRenderer.color = setProfile.color;
    }

    private static void Show(SpriteRenderer renderer, Sprite[] sprites, int index) {
        renderer.sprite = index == -1 ? null : sprites[index];
    }
}
