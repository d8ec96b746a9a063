/*
 * Builds the square play field once at startup. It picks one static and one moving obstacle scheme
 * at random from the assigned text assets. It then fills a square grid with zone instances under a
 * new "MovingAreaZones" object, row by row from the top-left. Each zone receives its belt number
 * and the per-zone parts of both schemes, taken at the same row-major index the grid loop uses.
 */
using Core;
using UnityEngine;

namespace Game.Field
{
    public class MovingArea : MonoBehaviour
    {
        [Tooltip("Zone prefab object to instantiate a real zone.")]
        public MovingAreaZone zonePrefab;

		[Tooltip ("Possible Static obstacle positions schemes inside the game moving area.")]
		public TextAsset[] obstacleStaticSchemeSettigns;

		[Tooltip ("Possible Moving obstacle positions schemes inside the game moving area.")]
		public TextAsset[] obstacleMovingSchemeSettigns;

        private void Start()
        {
			MovingAreaObstaclesScheme staticObstacles = GetRandomObstacleScheme(obstacleStaticSchemeSettigns);
			MovingAreaObstaclesScheme movingObstacles = GetRandomObstacleScheme(obstacleMovingSchemeSettigns);

            GameObject zonesParent = new GameObject("MovingAreaZones");
            float size = Config.main.levelMovingAreaSize;
            // An odd count per side gives rings around a single centre zone; 3 belts give a 5 by 5
            // grid.
            int zonePerRowOrColumn = Config.main.totalMovingAreaBelts * 2 - 1;
            float zoneSize = size / zonePerRowOrColumn;
            float halfSize = size / 2;
            float halfZone = zoneSize / 2;
            Vector2 zoneBoundsSize = new Vector2(zoneSize, zoneSize);
            // Cell centres start half a zone in from the top-left corner. With size 100 and 5
            // zones per side, zoneSize is 20, the first centre is (-40, 40) and the last is (40,
            // -40).
            float y = halfSize - halfZone;
            for (int i = 0; i < zonePerRowOrColumn; i++)
            {
                float x = -halfSize + halfZone;
                for (int j = 0; j < zonePerRowOrColumn; j++)
                {
                    MovingAreaZone zone = Instantiate(zonePrefab, new Vector2(x, y), Quaternion.identity);
                    // Row i, column j maps to scheme index i * zonePerRowOrColumn + j, the same
                    // row-major order in which MovingAreaObstaclesScheme stores its zones.
                    MovingAreaZoneObstaclesScheme movingObstacleScheme = movingObstacles.GetSchemeForZone(i * zonePerRowOrColumn + j);
                    zone.Setup(GetBeltNo(i, j, zonePerRowOrColumn), zoneBoundsSize,
                        staticObstacles.GetSchemeForZone(i*zonePerRowOrColumn + j), movingObstacleScheme, zonesParent.transform);
                    x += zoneSize;
                }
                y -= zoneSize;
            }
        }

		private MovingAreaObstaclesScheme GetRandomObstacleScheme(TextAsset[] obstacleSchemeSettigns)
		{
			// The integer overload excludes the upper bound, so every asset in the array can be
			// picked.
			int obstacleSchemeSettingsIndex = UnityEngine.Random.Range(0, obstacleSchemeSettigns.Length);
			return new MovingAreaObstaclesScheme(obstacleSchemeSettigns[obstacleSchemeSettingsIndex].text);
		}

		private MovingAreaObstaclesScheme GetObstacleSchemeByIndex(int index, TextAsset[] obstacleSchemeSettigns)
		{
			if (index<obstacleSchemeSettigns.Length && index >=0)
				return new MovingAreaObstaclesScheme(obstacleSchemeSettigns[index].text);
			return null;
		}

        /// <summary>
        /// Belts count rings inward, so the outer ring gets totalMovingAreaBelts and the centre
        /// zone gets 1. Cells past the anti-diagonal are mirrored through the centre, so min(row,
        /// col) becomes the distance to the nearest edge. With 5 per side and 3 belts, (3,3)
        /// mirrors to (1,1) and gets belt 2, while (0,4) stays as it is and gets belt 3.
        /// </summary>
        private int GetBeltNo(int row, int col, int zonePerLine)
        {
            if (col > zonePerLine - row - 1)
            {
                row = zonePerLine - row - 1;
                col = zonePerLine - col - 1;
            }
            return Config.main.totalMovingAreaBelts - Mathf.Min(row, col);
        }
    }
}
