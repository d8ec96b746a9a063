/*
 * Builds the level backdrop on Start by tiling a background sprite over an area one screen width
 * and height larger than Config.main.levelMovingAreaSize. It then surrounds a square of side
 * levelMovingAreaSize, centred on the origin, with edge and corner sprites and four Fence
 * colliders. Every spawned object is parented to this object's transform. GetGameFieldBounds
 * repeats the border geometry of CreateBorders to report the rectangle between the corner tile
 * centres, so the two calculations must be changed together. Instance finds the first Background
 * in the scene on demand and caches it in the public _instance field.
 */
using Core.Cameras;
using UnityEngine;

namespace Game.Field
{
    public class Background : MonoBehaviour
    {
        public static Background _instance;

        public static Background Instance
        {
            get
            {
                // The scene search runs only while the cache is null. If no Background exists,
                // FindObjectOfType returns null and the search repeats on every access.
                if (_instance == null)
                {
                    _instance = FindObjectOfType<Background>();
                }
                return _instance;
            }
        }

        [Tooltip("Sprite prefab to create the level moving area background.")]
        public SpriteRenderer areaTilePrefab;
        [Tooltip("Area background sprite width in unity units.")]
        public float areaTileWidth;
        [Tooltip("Area background sprite height in unity units.")]
        public float areaTileHeight;
        [Tooltip("Sprite prefab to create the corners of the level moving area bounds.")]
        public SpriteRenderer borderCornerTilePrefab;
        [Tooltip("Sprite prefab to create the edges of the level moving area bounds.")]
        public SpriteRenderer borderEdgeTilePrefab;
        [Tooltip("Border sprites size in unity units.")]
        public float borderTileSize;
        [Tooltip("Used to create a collider near the moving are edges to prevent game objects move out.")]
        public Fence fencePrefab;

        /// <summary>
        /// Multiplies the border tile spacing and the localScale of each border sprite, and is
        /// passed to Fence.SetLength. The default of 1 keeps borderTileSize as is.
        /// </summary>
        public float borderTileSizeScaleK = 1;

        void Start()
        {
            CreateMovingArea();

            CreateBorders();
        }

        private void CreateMovingArea()
        {
            Vector2 screenSize = CameraUtils.GetScreenSize();
            // Unity units
            float areaWidth = Config.main.levelMovingAreaSize + screenSize.x;
            float areaHeight = Config.main.levelMovingAreaSize + screenSize.y;

            // Ceil rounds up so the tiles cover the whole area, and the last row may overhang.
            // Example: areaHeight 25 and tile height 10 give 3 rows with centres at -7.5, 2.5 and
            // 12.5. The tiles then reach from -12.5 to 17.5, so all overhang falls on the top (and
            // likewise on the right).
            int verticalTilesQuantity = (int)Mathf.Ceil(areaHeight / areaTileHeight);
            int horizontalTilesQuantity = (int)Mathf.Ceil(areaWidth / areaTileWidth);

            float tileHalfHeight = areaTileHeight / 2;
            float tileHalfWidth = areaTileWidth / 2;

            float areaHalfHeight = areaHeight / 2;
            float areaHalfWidth = areaWidth / 2;

            float x, y;

            // The first centre sits half a tile in from the edge, so the tile's outer edge lines
            // up with the area's edge.
            float left = -areaHalfWidth + tileHalfWidth;

            float bottom = -areaHalfHeight + tileHalfHeight;

            y = bottom;
            for (int v = 0; v < verticalTilesQuantity; v++)
            {
                // x returns to the left column for each row while y advances one row.
                x = left;
                for (int h = 0; h < horizontalTilesQuantity; h++)
                {
                    SpriteRenderer t = Instantiate(areaTilePrefab, new Vector3(x, y), Quaternion.identity);
                    t.transform.parent = transform;

                    x += areaTileWidth;
                }

                y += areaTileHeight;
            }
        }

        private void CreateBorders()
        {
            // Width and height are the same value, so the border tiles are square.
            float tileWidth = borderTileSize * borderTileSizeScaleK;
            float tileHeight = borderTileSize * borderTileSizeScaleK;
            float length = Config.main.levelMovingAreaSize;

            int verticalTilesQuantity = (int)Mathf.Ceil(length / tileHeight);
            int horizontalTilesQuantity = (int)Mathf.Ceil(length / tileWidth);

            float tileHalfHeight = tileHeight / 2;
            float tileHalfWidth = tileWidth / 2;

            float halfLength = length / 2;

            float top = halfLength - tileHalfHeight;
            // bottom is counted down from top by whole tiles rather than mirrored from top.
            // Example: length 25 and tile 10 give quantity 3, top 7.5, bottom -12.5, left -7.5 and
            // right 12.5.
            float bottom = top - (verticalTilesQuantity - 1) * tileHeight;

            float left = -halfLength + tileHalfWidth;
            float right = left + (horizontalTilesQuantity - 1) * tileWidth;

            // Edge runs start one tile in from the corner positions because corners fill the ends.
            // Horizontal runs start right of the left corner, and vertical runs start below the
            // top corner.
            CreateHorizontalBorders(left + tileWidth, top, bottom, horizontalTilesQuantity, tileWidth);
            CreateVerticalBorders(top - tileHeight, left, right, verticalTilesQuantity, tileHeight);
            CreateCorners(left, top, right, bottom);
            CreateFence(left, top, right, bottom, length);
        }

        private void CreateHorizontalBorders(float x, float top, float bottom, int quantity, float tileWidth)
        {
            // The loop starts at 1 and ends at quantity - 2, filling only the slots between the
            // two corners. Quantity 3 gives one edge tile per side; quantity 2 or less gives none,
            // leaving only the corners.
            for (int i = 1; i < quantity - 1; i++)
            {
                SpriteRenderer t = Instantiate(borderEdgeTilePrefab, new Vector3(x, top), Quaternion.identity);
                t.transform.localScale = new Vector3(1.0f *borderTileSizeScaleK, 1.0f * borderTileSizeScaleK, 1);
                t.transform.parent = transform;

                // The bottom copy reuses the same prefab, rotated 180 degrees from the top copy.
                t = Instantiate(borderEdgeTilePrefab, new Vector3(x, bottom), Quaternion.Euler(0, 0, 180));
                t.transform.localScale = new Vector3(1.0f * borderTileSizeScaleK, 1.0f * borderTileSizeScaleK, 1);
                t.transform.parent = transform;

                x += tileWidth;
            }
        }

        void CreateVerticalBorders(float y, float left, float right, int quantity, float tileHeight)
        {
            for (int i = 1; i < quantity - 1; i++)
            {
                // The left tile is rotated 90 degrees and the right one 270, so the same edge
                // prefab serves both sides.
                SpriteRenderer t = Instantiate(borderEdgeTilePrefab, new Vector3(left, y), Quaternion.Euler(0, 0, 90));
                t.transform.localScale = new Vector3(1.0f * borderTileSizeScaleK, 1.0f * borderTileSizeScaleK, 1);
                t.transform.parent = transform;

                t = Instantiate(borderEdgeTilePrefab, new Vector3(right, y), Quaternion.Euler(0, 0, 270));
                t.transform.localScale = new Vector3(1.0f * borderTileSizeScaleK, 1.0f * borderTileSizeScaleK, 1);
                t.transform.parent = transform;

                // y moves downward because the vertical run starts just below the top corner.
                y -= tileHeight;
            }
        }

        /// <summary>
        /// Each corner uses its own rotation: 0 top-left, 270 top-right, 90 bottom-left, 180
        /// bottom-right.
        /// </summary>
        void CreateCorners(float left, float top, float right, float bottom)
        {
            SpriteRenderer t = Instantiate(borderCornerTilePrefab, new Vector3(left, top), Quaternion.identity);
            t.transform.localScale = new Vector3(1.0f * borderTileSizeScaleK, 1.0f * borderTileSizeScaleK, 1);
            t.transform.parent = transform;

            t = Instantiate(borderCornerTilePrefab, new Vector3(right, top), Quaternion.Euler(0, 0, 270));
            t.transform.localScale = new Vector3(1.0f * borderTileSizeScaleK, 1.0f * borderTileSizeScaleK, 1);
            t.transform.parent = transform;

            t = Instantiate(borderCornerTilePrefab, new Vector3(left, bottom), Quaternion.Euler(0, 0, 90));
            t.transform.localScale = new Vector3(1.0f * borderTileSizeScaleK, 1.0f * borderTileSizeScaleK, 1);
            t.transform.parent = transform;

            t = Instantiate(borderCornerTilePrefab, new Vector3(right, bottom), Quaternion.Euler(0, 0, 180));
            t.transform.localScale = new Vector3(1.0f * borderTileSizeScaleK, 1.0f * borderTileSizeScaleK, 1);
            t.transform.parent = transform;
        }

        private void CreateFence(float left, float top, float right, float bottom, float length)
        {
            // The side fences sit at the left and right tile-centre x with y 0. The top and bottom
            // fences sit at x 0, rotated 90 degrees. Each fence gets the full square length and
            // the scale factor.
            Fence f = Instantiate(fencePrefab, new Vector3(left, 0), Quaternion.identity);
            f.SetLength(length, borderTileSizeScaleK);
            f.transform.parent = transform;

            f = Instantiate(fencePrefab, new Vector3(right, 0), Quaternion.identity);
            f.SetLength(length, borderTileSizeScaleK);
            f.transform.parent = transform;

            f = Instantiate(fencePrefab, new Vector3(0, top), Quaternion.Euler(0, 0, 90));
            f.SetLength(length, borderTileSizeScaleK);
            f.transform.parent = transform;

            f = Instantiate(fencePrefab, new Vector3(0, bottom), Quaternion.Euler(0, 0, 90));
            f.SetLength(length, borderTileSizeScaleK);
            f.transform.parent = transform;
        }

        /// <summary>
        /// The result spans the corner tile centres, not their outer edges. With the example above
        /// (length 25, tile 10), the centre is (2.5, -2.5) and the size is (20, 20).
        /// </summary>
        public Bounds GetGameFieldBounds()
        {
            float tileWidth = borderTileSize * borderTileSizeScaleK;
            float tileHeight = borderTileSize * borderTileSizeScaleK;
            float length = Config.main.levelMovingAreaSize;

            int verticalTilesQuantity = (int)Mathf.Ceil(length / tileHeight);
            int horizontalTilesQuantity = (int)Mathf.Ceil(length / tileWidth);

            float tileHalfHeight = tileHeight / 2;
            float tileHalfWidth = tileWidth / 2;

            float halfLength = length / 2;

            float top = halfLength - tileHalfHeight;
            float bottom = top - (verticalTilesQuantity - 1) * tileHeight;

            float left = -halfLength + tileHalfWidth;
            float right = left + (horizontalTilesQuantity - 1) * tileWidth;

            Vector3 gameFieldCenter = new Vector3((right + left) / 2, (top + bottom) / 2);
            Vector3 gameFieldSize = new Vector3(right - left, top - bottom);

            // The size has no z component, so the bounds have zero depth.
            return new Bounds(gameFieldCenter, gameFieldSize);
        }
    }
}
