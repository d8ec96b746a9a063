using System.Collections.Generic;
using UnityEngine;

namespace Core.UI
{
    /// <summary>
    /// A stack of open widgets; only the top one gets the keys.
    /// </summary>
    public class WidgetManager : Singleton<WidgetManager>
    {
        private readonly Stack<Widget> widgets = new Stack<Widget>();

        /// <summary>
        /// Activates the widget on top; the widget below stays as it is.
        /// </summary>
        public void OpenWidget(Widget widget)
        {
            widgets.Push(widget);
            widget.gameObject.SetActive(true);
        }

        /// <summary>
        /// Takes the top widget off before deactivating it, so its OnDisable may open another.
        /// </summary>
        public void CloseTopWidget()
        {
            widgets.Pop().gameObject.SetActive(false);
        }

        private void Update()
        {
            if (widgets.Count > 0)
                widgets.Peek().ProccessKeyEvents();
        }
    }
}
