/*
 * Remembers the object's layer at Awake, so ResetLayer can undo a temporary layer set by
 * ShipBirthState.
 */
using UnityEngine;

namespace Game.Ships {

public class ShipPartLayer : MonoBehaviour {
    private int defaultLayer;

    private void Awake() {
        defaultLayer = gameObject.layer;
    }

    public void SetLayer(int layer) {
        gameObject.layer = layer;
    }

    public void ResetLayer() {
        gameObject.layer = defaultLayer;
    }
}

}
