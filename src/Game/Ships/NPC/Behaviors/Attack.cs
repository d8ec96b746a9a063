/*
 * Task that turns an NPC ship by a random angle from its current orientation, waits a short random
 * cooldown and then fires its weapon once. It succeeds at once if the weapon is detached, succeeds
 * after firing and keeps running in between. A sound plays only when the victim is the user ship.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Core.Audio;
using Core.Math;
using Game.Ships.NPC.BehaviorDesigner;
using UnityEngine;
using Tooltip = BehaviorDesigner.Runtime.Tasks.TooltipAttribute;

namespace Game.Ships.NPC.Behaviors
{
    [TaskCategory("Ship")]
    public class Attack : BaseNPCShipAction
    {
        [Tooltip("The reference to the ship game object a npc ship should intend to attack.")]
        public SharedGameObject victim;
        
        [Tooltip("Minimum rotation angle in degrees.")]
        public SharedFloat minRotationAngle = 90;
        
        [Tooltip("Maximum rotation angle in degrees.")]
        public SharedFloat maxRotationAngle = 180;

        [Tooltip("Minimum cooldown in seconds before fire the weapon.")]
        public SharedFloat minFireCooldown = 0.5f;

        [Tooltip("Maximum cooldown in seconds before fire the weapon.")]
        public SharedFloat maxFireCooldown = 0.7f;
        
        private float attackStartTime;
        private float fireCooldown;

        protected override void DoOnStart()
        {
            base.DoOnStart();
            
            RotateShip();
            StartAttack();
        }

        protected override TaskStatus DoOnUpdate()
        {
            if (ship.Value.weaponDetached) {
                return TaskStatus.Success;
            }
            
            if (Time.time - attackStartTime >= fireCooldown)
            {
                ship.Value.PerfromAttack();

                // The user ship reference can be null, so it is checked before its game object is
                // compared with the victim.
                if (Environment.main.userShip != null) {
                    if (victim.Value == Environment.main.userShip.gameObject) {
                        SimpleSoundPlayer.main.PlaySound("attack");
                    }
                }

                return TaskStatus.Success;
            }

            return TaskStatus.Running;
        }

        public override void OnReset()
        {
            base.OnReset();

            minRotationAngle = 90;
            maxRotationAngle = 180;
            minFireCooldown = 0.5f;
            maxFireCooldown = 0.7f;
        }

        private void RotateShip()
        {
            // The angle is relative to the ship's current orientation. For example, orientation 30
            // plus a random 120 gives 150 degrees, which is turned into a direction by rotating
            // the x axis.
            float randomAngle = Random.Range(minRotationAngle.Value, maxRotationAngle.Value);
            randomAngle += ship.Value.orientation;

            Vector3 randomDirection = VectorMath2D.RotateAroundOrigin(Vector3.right, randomAngle);

            ship.Value.Rotate(randomDirection);
        }

        private void StartAttack()
        {
            attackStartTime = Time.time;
            // Float Random.Range includes both ends, so with the defaults the cooldown is 0.5 to
            // 0.7 seconds.
            fireCooldown = Random.Range(minFireCooldown.Value, maxFireCooldown.Value);
        }
    }
}
