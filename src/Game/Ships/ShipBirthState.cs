/*
 * Runs while enabled after a ship spawns. It moves the ship parts to the "NewShip" layer and
 * blinks the alpha of the sprites and the tail material between 0 and 1 until
 * Config.main.shipBirthDuration has passed, then disables itself. OnDisable then restores full
 * alpha and each part's own layer.
 */
using UnityEngine;

namespace Game.Ships {

public class ShipBirthState : MonoBehaviour {
    

    private SpriteRenderer[] shipPartRenderers;
    private LineRenderer tailRenderer;
    private ShipPartLayer[] shipPartLayers;
    private int birthLayer;

    private float birthTime;
    private float direction = -1;

    void Awake() {
        birthLayer = LayerMask.NameToLayer("NewShip");
    }

    private void InitializeComponent() {
        shipPartRenderers = GetComponentsInChildren<SpriteRenderer>();
        tailRenderer = GetComponentInChildren<LineRenderer>();
        shipPartLayers = GetComponentsInChildren<ShipPartLayer>();
    }

    private void OnEnable() {
        // Children are collected on the first enable rather than in Awake, so parts added after
        // Awake are included.
        if (shipPartRenderers == null) {
            InitializeComponent();
        }

        foreach (ShipPartLayer shipPart in shipPartLayers) {
            shipPart.SetLayer(birthLayer);
        }

        birthTime = Time.time;
        direction = -1;
    }

    private void OnDisable() {
        // Skips restoring when the component was never enabled and nothing was collected.
        if (shipPartRenderers != null) {
            Color color = shipPartRenderers[0].color;
            color = new Color(color.r, color.g, color.b, 1); // full alpha
            ColorizeShipWith(color);

            foreach (ShipPartLayer shipPart in shipPartLayers) {
                shipPart.ResetLayer();
            }
        }
    }

    private void ColorizeShipWith(Color color) {
        foreach (SpriteRenderer renderer in shipPartRenderers) {
            if (renderer != null) {
                renderer.color = color;
            }
        }
        tailRenderer.materials[0].SetColor("_Color", color);
    }

    public void Update() {
        if ((Time.time - birthTime) >= Config.main.shipBirthDuration) {
            enabled = false;
        } else {
            Color color = shipPartRenderers[0].color;
            // Alpha moves by 2 × deltaTime / shipBlinkingDuration, so a fade out and back in takes
            // one shipBlinkingDuration. With a duration of 1 s and 0.02 s frames, it moves 0.04
            // per frame. The value is read back from the first renderer, so the renderers hold the
            // blink state.
            float alpha = color.a + direction * Time.deltaTime / Config.main.shipBlinkingDuration * 2;
            color = new Color(color.r, color.g, color.b, alpha);
            if (color.a <= 0) {
                direction = +1; // to brighter
            } else if (color.a >= 1) {
                direction = -1; // to darker
            }
            ColorizeShipWith(color);
        }
    }
}

}
