/*
 * Food pieces that a destroyed ship leaves behind, each carrying a points value set when it is
 * spawned instead of a fixed config value. After spawning, a coroutine slides the piece from the
 * corpse centre to its scatter target. When the piece leaves every camera's view, a 1.5 second
 * timer starts. If it becomes visible again the timer is stopped; otherwise a random invisible
 * ship eats it, so off-screen food does not linger.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Foods
{
    public class ShipFood : StaticFood
    {
        private IEnumerator coroutine_WaitToBeEaten;
        /// <summary>
        /// Set by SetTotalPoints when Morgue takes the piece from the pool, and returned unchanged
        /// by points.
        /// </summary>
        private int totalPoints;

        public override int points
        {
            get
            {
                return totalPoints;
            }
        }

        /// <summary>
        /// Uses the collider radius from StaticFood and ignores transform scale; Morgue reads it on
        /// the prefab to work out how many pieces a corpse gets.
        /// </summary>
        public float area
        {
            get
            {
                return Mathf.PI * radius * radius;
            }
        }

        public void SetTotalPoints(int points)
        {
            totalPoints = points;
        }

        protected override string hasBeenEatenSoundId
        {
            get
            {
                return "eat_ship_food";
            }
        }

        private void OnBecameInvisible()
        {
            // Coroutines can't be started on an inactive object, so the timer only starts while
            // the piece is active in the hierarchy.
            if (gameObject.activeInHierarchy == true)
            {
                coroutine_WaitToBeEaten = WaitToBeEaten();
                StartCoroutine(coroutine_WaitToBeEaten);
            }
        }

        private IEnumerator WaitToBeEaten()
        {
            yield return new WaitForSeconds(1.5f);

            var ship = Environment.main.simulator.GetRandomInvisibleShip();

            FoodEatenBy(ship);
        }

        private void OnBecameVisible()
        {
            if (coroutine_WaitToBeEaten != null)
            {
                StopCoroutine(coroutine_WaitToBeEaten);
            }
        }

        public void MoveStartCoroutineAfterGeneration(Vector2 targetPosition)
        {
            try
            {
                StartCoroutine(moveAfterGeneration(targetPosition));
            }
            catch (Exception)
            {
                transform.position = targetPosition;
            }
        }

        private IEnumerator moveAfterGeneration(Vector2 targetPosition)
        {
            float lerper = 0;
            // Each frame adds deltaTime × 3, so lerper reaches 1 after about a third of a second.
            // Lerp clamps anything above 1 to the target, and the loop stops on the following
            // frame.
            float lerperTime = 3;

            Vector3 currentPosition = transform.position;

            while (lerper <= 1)
            {
                lerper += Time.deltaTime * lerperTime;

                try
                {
                    transform.position = Vector3.Lerp(currentPosition, targetPosition, lerper);
                }
                catch
                {
                    lerper = 1;
                }

                yield return new WaitForEndOfFrame();
            }
        }
    }
}
