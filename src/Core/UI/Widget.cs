using UnityEngine;

namespace Core.UI
{
    /// <summary>
    /// A screen or popup opened and closed through the WidgetManager.
    /// </summary>
    public class Widget : BaseGameEntity
    {
        /// <summary>
        /// Called each frame while this is the top widget, to handle keys such as Escape.
        /// </summary>
        public virtual void ProccessKeyEvents()
        {
        }
    }
}
