using Game;
using UnityEngine;

/// <summary>
/// Plays the pooled death effect where a ship died, in the colour of its rider.
/// </summary>
public class TempElementsManager : MonoBehaviour {
    public static TempElementsManager Instance { get; private set; }

    [Tooltip("The effect played where a ship died.")]
    public Effect effectPrefab;
    [Tooltip("How many effects can play at the same time.")]
    public int poolSize = 10;

    private EffectsPool effectsPool;

    void Awake() {
        Instance = this;
        effectsPool = new EffectsPool(transform, poolSize);
        effectsPool.Fill(effectPrefab);
    }

    /// <summary>
    /// Does nothing while every pooled effect is playing.
    /// </summary>
    public void SpawnInPosiotion(Vector3 position, Color color) {
        Effect effect = effectsPool.GetObject();
        if (effect == null) {
            return;
        }
        foreach (SpriteRenderer spriteRenderer in effect.GetComponentsInChildren<SpriteRenderer>(true)) {
            spriteRenderer.color = color;
        }
        effect.gameObject.SetActive(true);
        effect.Play(position);
    }
}
