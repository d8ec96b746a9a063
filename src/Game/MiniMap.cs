/*
 * Draws a minimap near the top-left corner of the screen. It shows a marker for the user ship and
 * one for each obstacle announced through NEW_OBSTACLE_APPEARED. A world position is divided by
 * levelMovingAreaSize and multiplied by size to get the marker's local position.
 */
using Core.Evt;
using UnityEngine;

namespace Game
{
    public class MiniMap : Core.BaseGameEntity
    {
        [Tooltip("Game object with the sprite renderer component wich is used to displays the user ship position on the minimap.")]
        public SpriteRenderer userShipMarker;
        
        [Tooltip("Used to create a marker of an obstacle on the mini map.")]
        public Transform miniMapObstaclePrefab;

        [Tooltip("Size of minimap in unity units. Used to simplify its position calculation.")]
        public float size = 10.24f;

        [Tooltip("The padding from the screen edges to show the minimap.")]
        public float padding = 1.28f;

        void Awake()
        {
            ListenTo<Vector3>(GameEvent.NEW_OBSTACLE_APPEARED, AddObstacleAt);
        }
        
        private void Start()
        {
            // The camera is moved to the origin first, so the corner computed below, and with it
            // the minimap placement, does not depend on where the camera started.
            Camera.main.transform.position = Vector3.zero;
            
            // Viewport (0, 1) is the top-left corner. The map centre is placed half its size plus
            // padding to the right of it and below it.
            Vector3 point = Camera.main.ViewportToWorldPoint(new Vector3(0, 1));

            transform.localPosition = new Vector3(point.x + size / 2 + padding,
                                                  point.y - size / 2 - padding,
                                                  10);
        }

        public void SetShipPosition(Vector3 position)
        {
            // For example, with levelMovingAreaSize 100 and the default size 10.24, a ship at x =
            // 50 gives 0.5 and a marker at local x 5.12.
            float x = position.x / Game.Config.main.levelMovingAreaSize;
            float y = position.y / Game.Config.main.levelMovingAreaSize;

            userShipMarker.transform.localPosition = new Vector3(x * size, y * size);
        }

        public void SetShipMarkerColor(Color color)
        {
            userShipMarker.color = Environment.main.userShip.color;
        }
        
        private void AddObstacleAt(Vector3 position)
        {
            float x = position.x / Game.Config.main.levelMovingAreaSize;
            float y = position.y / Game.Config.main.levelMovingAreaSize;

            var obstacle = Instantiate(miniMapObstaclePrefab);
            obstacle.transform.parent = transform;
            obstacle.localPosition = new Vector3(x * size, y * size);
        }
    }
}
