/*
 * Swaps a Button's normal and pressed sprites to show whether sound is on or off. Awake caches the
 * Button, which RequireComponent keeps on the same GameObject, and the two public methods then
 * write the Inspector-assigned sprites through that cached reference. The component stores no
 * sound flag itself, so callers decide which state to show.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Home
{
    [RequireComponent(typeof(Button))]
    public class SoundButton : MonoBehaviour
    {
        #region Public Fields
        [Tooltip("Normal state sprite when the sound is on.")]
        public Sprite normalSoundOnSprite;

        [Tooltip("Pressed state sprite when the sound is on.")]
        public Sprite pressedSoundOnSprite;

        [Tooltip("Normal state sprite when the sound is off.")]
        public Sprite normalSoundOffSprite;

        [Tooltip("Pressed state sprite when the sound is off.")]
        public Sprite pressedSoundOffSprite;
        #endregion

        #region Private and Protected Fields
        /// <summary>
        /// The sound button.
        /// </summary>
        private Button button;
        #endregion

        #region MonoBehaviour Callback
        private void Awake()
        {
            // Cached once here because both state methods read this reference.
            this.button = GetComponent<Button>();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Enters the sound on state.
        /// </summary>
        public void EnterSoundOnState()
        {
            // If Awake has not cached the Button yet, this logs and leaves the sprites unchanged.
            if(this.button == null)
            {
                Debug.Log("button is null (SoundButton)");
                return;
            }

            this.button.image.sprite = this.normalSoundOnSprite;
            // SpriteState is a struct, so the property hands back a copy that must be edited and
            // assigned back, or the pressed sprite would not change.
            SpriteState spriteState = this.button.spriteState;
            spriteState.pressedSprite = this.pressedSoundOnSprite;
            this.button.spriteState = spriteState;
        }

        /// <summary>
        /// Enters the sound off state.
        /// </summary>
        public void EnterSoundOffState()
        {
            // The normal sprite goes straight onto the Button's Image, while the pressed sprite
            // goes through the sprite state.
            this.button.image.sprite = this.normalSoundOffSprite;
            SpriteState spriteState = this.button.spriteState;
            spriteState.pressedSprite = this.pressedSoundOffSprite;
            this.button.spriteState = spriteState;
        }
        #endregion
    }
}
