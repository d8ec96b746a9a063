/*
 * Stands up scene objects in code the way the editor would, and each helper returns the new object
 * or component so the caller can keep wiring it. Object and Panel parent with worldPositionStays
 * false, and the other object-making helpers build on them. Blank supplies placeholder sprites at
 * 100 pixels per world unit for every renderer that needs art.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// What the editor does when a scene or prefab is laid out: objects, components, inspector
    /// values, blank art and button wiring.
    /// </summary>
    public static class Build
    {
        /// <summary>
        /// A new object under the parent (none for a root), on the given layer.
        /// </summary>
        public static GameObject Object(string name, Transform parent = null, string layer = null)
        {
            var go = new GameObject(name);
            if (parent != null)
            {
                // Passing false keeps the local position, rotation and scale, so the child starts
                // at its parent's origin rather than keeping a world placement.
                go.transform.SetParent(parent, false);
            }
            if (layer != null)
            {
                go.layer = LayerMask.NameToLayer(layer);
            }
            return go;
        }

        /// <summary>
        /// Sets an inspector field the class keeps private ([SerializeField]).
        /// </summary>
        public static void Set(object target, string field, object value)
        {
            // GetField does not return private fields declared on a base class, so the loop asks
            // each type from the runtime type up to object; the first type that declares the name
            // wins, so a derived field hides a base one.
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null)
                {
                    f.SetValue(target, value);
                    return;
                }
            }
            // Reached only when no type in the chain declares the field.
            throw new ArgumentException(target.GetType().Name + " has no field " + field);
        }

        /// <summary>
        /// A blank sprite of the given size in world units (the art is not part of the scripts).
        /// </summary>
        public static Sprite Blank(string name, float width = 1, float height = 1)
        {
            const float pixelsPerUnit = 100;
            // World size times 100, rounded, with a one-pixel floor: width 0.2 gives 20 pixels,
            // and width 0.004 rounds to 0 and becomes 1.
            int w = Mathf.Max(1, Mathf.RoundToInt(width * pixelsPerUnit));
            int h = Mathf.Max(1, Mathf.RoundToInt(height * pixelsPerUnit));
            // Centre pivot and the same 100 pixels per unit, so the sprite spans width by height
            // units, up to that rounding.
            Sprite sprite = UnityEngine.Sprite.Create(new Texture2D(w, h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f), pixelsPerUnit);
            sprite.name = name;
            return sprite;
        }

        /// <summary>
        /// Square blanks with the index appended to the name: "mace" with count 3 gives mace0,
        /// mace1 and mace2; count 0 gives an empty array.
        /// </summary>
        public static Sprite[] Blanks(string name, int count, float size = 1)
        {
            var sprites = new Sprite[count];
            for (int i = 0; i < count; i++)
            {
                sprites[i] = Blank(name + i, size, size);
            }
            return sprites;
        }

        public static SpriteRenderer Sprite(string name, Transform parent, float size, int order = 0)
        {
            var renderer = Object(name, parent).AddComponent<SpriteRenderer>();
            renderer.sprite = Blank(name, size, size);
            renderer.sortingOrder = order;
            return renderer;
        }

        public static AudioClip Clip(string name, float seconds)
        {
            const int frequency = 44100;
            // The sample count is the duration times 44100, truncated: 0.5 seconds gives 22050
            // mono samples.
            return AudioClip.Create(name, (int)(seconds * frequency), 1, frequency, false);
        }

        #region UI

        public static GameObject Panel(string name, Transform parent, bool active = true)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            // Components added while the object is inactive do not run Awake until it is
            // activated.
            go.SetActive(active);
            return go;
        }

        public static Text Text(string name, Transform parent, string text = "")
        {
            var label = Panel(name, parent).AddComponent<Text>();
            label.text = text;
            return label;
        }

        public static Button Button(string name, Transform parent, string label, UnityAction onClick)
        {
            var go = Panel(name, parent);
            go.AddComponent<Image>();
            var button = go.AddComponent<Button>();
            // The Image added above becomes the target graphic that shows the button's states.
            button.image = go.GetComponent<Image>();
            Text(name + "Label", go.transform, label);
            if (onClick != null)
            {
                button.onClick.AddListener(onClick);
            }
            return button;
        }

        #endregion
    }
}
