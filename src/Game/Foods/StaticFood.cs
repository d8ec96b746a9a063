/*
 * Food whose points come from config and whose sprite is picked at random. The size used for
 * eating is the radius of its required circle collider.
 */
using UnityEngine;

namespace Game.Foods
{
    [RequireComponent(typeof(CircleCollider2D))]
    public class StaticFood : Food
    {
        public Sprite[] foodSprites;

        private SpriteRenderer spriteRenderer;
        private CircleCollider2D foodCollider;

        public override float radius
        {
            get
            {
                // Looked up lazily, so radius also works before Awake, for example when Morgue
                // reads it from the uninstantiated prefab.
                if (foodCollider == null)
                {
                    foodCollider = GetComponent<CircleCollider2D>();
                }

                return foodCollider.radius;
            }
        }

        private void Awake()
        {
            spriteRenderer = GetComponent<SpriteRenderer>();

            SwitchSprite();
        }

        public void SwitchSprite()
        {
            // Fetched on demand so the call works whether or not Awake has run yet.
            if (spriteRenderer == null)
            {
                spriteRenderer = GetComponent<SpriteRenderer>();
            }

            // Integer Random.Range excludes the upper bound, so any index from 0 to Length-1 can
            // be picked.
            spriteRenderer.sprite = foodSprites[Random.Range(0, foodSprites.Length)];
        }

        public void Colorize(Color color)
        {
            spriteRenderer.color = color;
        }

        public override int points
        {
            get
            {
                return Config.main.pointsFromStaticFood;
            }
        }

        protected override string hasBeenEatenSoundId
        {
            get
            {
                return "eat_static_food";
            }
        }
    }
}
