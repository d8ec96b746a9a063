/*
 * Pauses a moving food while no camera renders its sprite. Becoming invisible disables the brain,
 * engine and food components and puts the rigidbody to sleep. Becoming visible again reverses each
 * step.
 */
using UnityEngine;

namespace Game.Foods
{
    /// <summary>
    /// Moving food renderer. Optimizes the number of alive food by removing offscreen obstacles from update cycle
    /// </summary>
    public class MovingFoodRenderer : MonoBehaviour
    {
        private MovingFoodBrain brain;

        private MovingFoodEngine engine;

        private MovingFood food;

        private Rigidbody2D rigidBody;

        private void Awake()
        {
            brain = GetComponentInParent<MovingFoodBrain>();
            engine = GetComponentInParent<MovingFoodEngine>();
            food = GetComponentInParent<MovingFood>();
            rigidBody = GetComponentInParent<Rigidbody2D>();
        }

        private void Start()
        {
            // Visibility callbacks fire only on a change, so food that starts offscreen is paused
            // here explicitly.
            if (!GetComponent<SpriteRenderer>().isVisible)
            {
                OnBecameInvisible();
            }
        }

        private void OnBecameInvisible()
        {
            brain.enabled = false;
            engine.enabled = false;
            food.enabled = false;
            // Sleeping stops the physics simulation of the body until WakeUp is called on it.
            rigidBody.Sleep();
        }

        private void OnBecameVisible()
        {
            brain.enabled = true;
            engine.enabled = true;
            food.enabled = true;
            rigidBody.WakeUp();
        }
    }
}
