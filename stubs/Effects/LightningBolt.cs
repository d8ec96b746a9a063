// Stand-in for the 2D sprite effects package: the lightning bolt effect (draws nothing here).
using UnityEngine;

/// <summary>
/// A visual effect drawn over a sprite while the component is enabled.
/// </summary>
public class _2dxFX_LightningBolt : MonoBehaviour
{
}
