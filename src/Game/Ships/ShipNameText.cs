using UnityEngine;

namespace Game.Ships {

/// <summary>
/// Floating name label that stays upright and keeps its screen offset from the ship.
/// </summary>
public class ShipNameText : MonoBehaviour {
    [Tooltip("Name of the text renderer sorting layer.")]
    public string sortingLayer;
    [Tooltip("Name of the text renderer order within a sorting layer.")]
    public int orderInLayer;

    private Vector3 initialPosition;
    private TextMesh textMesh;

    private void Start() {
        SetupRenderer();

        initialPosition = transform.localPosition;
    }

    private void SetupRenderer() {
        Renderer renderer = GetComponent<Renderer>();
        renderer.sortingOrder = orderInLayer;
        renderer.sortingLayerName = sortingLayer;
    }

    private void LateUpdate() {
        // this text is on ship, but doesnt rotate with it
        transform.rotation = Quaternion.identity;

        // it still has to mind the ship location, dont let it stays at initial position
        transform.localPosition = Quaternion.Inverse(transform.parent.rotation) * initialPosition;
    }

    public void Setup(string text, Color color) {
        if (textMesh == null) {
            textMesh = GetComponent<TextMesh>();
        }

        textMesh.text = text;
        textMesh.color = color;
    }
}

}
