/*
 * Tints every sprite renderer under the marker with one color, so all of its parts match.
 */
using UnityEngine;

namespace Game.Ships.User
{
	public class WeaponMarker : MonoBehaviour
	{
		public void Colorize(Color color)
		{
			SpriteRenderer[] spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
			foreach (SpriteRenderer spriteRenderer in spriteRenderers)
			{
				spriteRenderer.color = color;
			}
		}
	}
}
