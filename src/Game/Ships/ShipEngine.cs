/*
 * Steers a ship's Rigidbody2D every physics step. Rotate accelerates the angular velocity toward
 * targetMovingDirection within the maximum angular speed, and Move ramps speed up or down along
 * forward. SetMovingDirection and StopMoving only change the target and the moving flag, while
 * MovePosition teleports the ship and sets it to full speed.
 */
using UnityEngine;
using Core;
using Core.Math;

namespace Game.Ships {
[RequireComponent (typeof (Rigidbody2D))]
public abstract class ShipEngine : GameEntity2D {
    private Rigidbody2D rigidBody;
    private Vector2 targetMovingDirection;
    private bool moving;
    private float linearAcceleration;
    private float angularAcceleration;

    protected abstract float rotationCooldown { get; }

    public Vector3 velocity => rigidBody.velocity;

    protected override void Awake() {
		base.Awake();
        rigidBody = GetComponent<Rigidbody2D>();
        // Config values are per second and are converted once here into per-step amounts, so later
        // changes to fixedDeltaTime are not seen.
        linearAcceleration = Config.main.shipAcceleration * Time.fixedDeltaTime;
        angularAcceleration = Config.main.shipAngularAcceleration * Time.fixedDeltaTime;
    }

    private void Start() {
        targetMovingDirection = forward;
    }

    private void OnEnable() {
        targetMovingDirection = forward;
    }

    private void FixedUpdate() {
        Rotate();
        Move();
    }

    private void Rotate() {
        float angle = Vector3.Angle(targetMovingDirection, forward);

        if (angle > 0) {
            // Example: with forward (1,0) and target (0,-1), the cross product's z is 0·0 − (−1)·1
            // = 1, which is greater than 0, so the 90° angle becomes −90 and the ship turns
            // clockwise.
            bool clockwise = Vector3.Cross(targetMovingDirection, forward).z > 0;
            if (clockwise) {
                angle = -angle;
            }

            float maxSpeed = Config.main.shipMaxAngularSpeed;
            float speed = rigidBody.angularVelocity;
            speed += angularAcceleration * Mathf.Sign(angle);

            if (speed < -maxSpeed) {
                speed = -maxSpeed;
            } else if (speed > maxSpeed) {
                speed = maxSpeed;
            }

            // Snaps when the remaining angle fits in one step: 3° left at 200°/s with a 0.02 s
            // step gives 4°, so the rotation is set exactly and spin stops.
            if (Mathf.Abs(angle) < (Mathf.Abs(speed) * Time.fixedDeltaTime)) {
                rigidBody.MoveRotation(Mathf.Atan2(targetMovingDirection.y, targetMovingDirection.x) * Mathf.Rad2Deg);
                rigidBody.angularVelocity = 0;
            } else {
                rigidBody.angularVelocity = speed;
            }
		}
    }

    private void Move() {
        float speed = rigidBody.velocity.magnitude;
        if (moving) {
            speed += linearAcceleration;
        } else {
            speed -= linearAcceleration;
        }

        if (speed < 0) {
            speed = 0;
        } else if (speed > Config.main.shipMaxSpeed) {
			speed = Config.main.shipMaxSpeed;
		}

        // The impulse of mass × speed adds speed along forward, and the clamp then caps the total
        // at speed, so each step pulls velocity toward forward at the ramped magnitude.
        rigidBody.AddForce(forward * speed * rigidBody.mass, ForceMode2D.Impulse);
        rigidBody.velocity = Vector2.ClampMagnitude(rigidBody.velocity, speed);
    }

    public void SetMovingDirection(Vector2 direction) {
        float changeAngle = Vector3.Angle(targetMovingDirection, direction);
        // While moving, changes of 1° or less are ignored, so they neither reset the target nor
        // cut velocity.
        if (changeAngle > 1 || moving == false) {
            targetMovingDirection = direction;
            OnMovingDirectionChanged(changeAngle);
            if (Vector3.Angle(forward, targetMovingDirection) > 1) {
                // Slows the ship by the share of a half turn it still has to make, e.g. 90° halves
                // the velocity.
                rigidBody.velocity -= rigidBody.velocity * Vector3.Angle(direction, forward) / 180;
            }
            moving = true;
        }
    }

    virtual protected void OnMovingDirectionChanged(float changeAmount) {
        // for inehrited class
    }

    public void StopMoving() {
        moving = false;
    }

    public void MovePosition(Vector3 position) {
        Vector3 target = position - this.position;
        // Orientation is set before the velocity line so forward already points at the target. If
        // position equals the current position, Atan2(0,0) gives 0 and the target direction
        // becomes zero.
        this.orientation = Mathf.Atan2(target.y, target.x) * Mathf.Rad2Deg;
        this.position = position;
        this.targetMovingDirection = target.normalized;
        rigidBody.velocity = forward * Config.main.shipMaxSpeed;
        moving = true;
    }
}

}
