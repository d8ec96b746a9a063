using System.Collections.Generic;
using UnityEngine;

namespace Game.Field
{
    /// <summary>
    /// Turns one zone's digit grid into normalised obstacle offsets and later places obstacles from
    /// them inside given bounds. Any non-zero cell marks an obstacle. Offsets run from -1 to 1, and
    /// CreateObstacles scales them by the bounds' half-size around the bounds' centre.
    /// </summary>
    public class MovingAreaZoneObstaclesScheme
    {
        private List<ObstacleOffset> obstacleOffsets = new List<ObstacleOffset>();

        public MovingAreaZoneObstaclesScheme(int[][] scheme)
        {
			// Columns span x from -1 to 1 left to right, and rows span y from 1 down to -1. For a
			// 3 by 3 grid both steps are 1, giving positions -1, 0 and 1.
			float rowsBoundSizeDelta = 2.0f / (scheme.Length - 1);
			float colsBoundSizeDelta = 2.0f / (scheme[0].Length - 1);
            float yshift = 1;
            for (int i = 0; i < scheme.Length; i++)
            {
                float xshift = -1;
                for (int j = 0; j < scheme[i].Length; j++)
                {
                    if (scheme[i][j] != 0)
                    {
                        ObstacleOffset op = new ObstacleOffset();
                        op.yshift = yshift;
                        op.xshift = xshift;
                        obstacleOffsets.Add(op);
                    }
                    xshift += colsBoundSizeDelta;
                }
                yshift -= rowsBoundSizeDelta;
            }
        }

        public void CreateObstacles(Obstacle obstaclePrefab, Bounds bounds, Transform parent)
        {
            foreach (ObstacleOffset op in obstacleOffsets)
            {
                Vector3 position = GetPositionInsideBounds(op, bounds);
                Obstacle obstacle = Object.Instantiate(obstaclePrefab, position, Quaternion.identity);
                obstacle.transform.parent = parent;
            }
        }

        private Vector3 GetPositionInsideBounds(ObstacleOffset op, Bounds bounds)
        {
            // Because offsets are multiplied by extents, -1 and 1 land on the bounds' edges and 0
            // on the centre. For bounds centred at (0,0) with extents 40, offset (1, -1) gives
            // (40, -40).
            float x = bounds.center.x + op.xshift * bounds.extents.x;
            float y = bounds.center.y + op.yshift * bounds.extents.y;
            return new Vector3(x, y);
        }

        private struct ObstacleOffset
        {
            public float xshift;
            public float yshift;
        }
    }
}
