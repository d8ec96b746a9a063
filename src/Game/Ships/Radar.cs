/*
 * Wraps the radar object a ship creates from its prefab. It exposes the radar's rigidbody and
 * collider radius for placing it, tints its sprites, and switches it on or off by setting the
 * animator's "Active" flag and moving it between the "Radar" and "InactiveRadar" layers.
 */
using UnityEngine;
using Core;

namespace Game.Ships {
[RequireComponent (typeof (Rigidbody2D))]
[RequireComponent(typeof(CircleCollider2D))]
[RequireComponent(typeof(Animator))]
public class Radar : GameEntity2D {
	public Rigidbody2D rigidBody { get; private set; }
	private CircleCollider2D radarCollider;
	private Animator animator;
	
	public float radius => radarCollider.radius;

	protected override void Awake() {
		base.Awake();

        rigidBody = GetComponent<Rigidbody2D>();
        radarCollider = GetComponent<CircleCollider2D>();
		animator = GetComponent<Animator>();
	}

	public void Colorize(Color color) {
        SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer renderer in renderers) {
            renderer.color = color;
        }
	}

	public void Activate() {
		animator.SetBool("Active", true);
		gameObject.layer = LayerMask.NameToLayer("Radar");
	}

	public void Deactivate() {
		// Deactivate can run before the animator has initialized, so the parameter set is skipped
		// then, but the layer still changes.
		if (animator.isInitialized) {
			animator.SetBool("Active", false);
		}
		gameObject.layer = LayerMask.NameToLayer("InactiveRadar");
	}
}

}
