/*
 * Hands out starting points for NPC ships from a range that shrinks after every call, so each
 * later ship gets fewer points.
 */
using UnityEngine;

namespace Game.Ships.NPC
{
    public class InitialShipPointsGenerator
    {
        private int maxNumberOfPoints = 5000;
        private int minNumberOfPoints = 4500;

        public int GetPoints()
        {
            // Integer Random.Range excludes the maximum, so the first call gives 4500 to 4999 and
            // the range then drops to 3500 to 4000.
            var result = Random.Range(minNumberOfPoints, maxNumberOfPoints);
            
            UpdateLimits(result);
            
            return result;
        }

        private void UpdateLimits(int lastShipPoints)
        {
            var step = 0;
            // The step is 1000 while the max exceeds 1000, then 100 down to 500, then 50, until
            // the range settles at a min of 0 and a max of 10.
            if (maxNumberOfPoints > 1000)
                step = 1000;
            else if (maxNumberOfPoints > 500)
                step = 100;
            else
                step = 50;

            minNumberOfPoints -= step;
            maxNumberOfPoints -= step;

            if (minNumberOfPoints < 0)
                minNumberOfPoints = 0;
            
            if (maxNumberOfPoints < 10)
                maxNumberOfPoints = 10;
        }
    } 
}
