// Stand-in for the control library's UI elements: a hit-testable area of a control and the object it shows.
using System;
using System.Drawing;
namespace Infragistics.Win
{
    public class UIElement
    {
        private readonly object _Context;
        public UIElement(Rectangle rect, object context)
        {
            Rect = rect;
            _Context = context;
        }
        public Rectangle Rect { get; }
        public virtual UIElement ElementFromPoint(Point point) => Rect.Contains(point) ? this : null;
        public virtual object GetContext(Type type) => type.IsInstanceOfType(_Context) ? _Context : null;
    }
    public delegate void UIElementEventHandler(object sender, UIElementEventArgs e);
    public class UIElementEventArgs : EventArgs
    {
        public UIElementEventArgs(UIElement element)
        {
            Element = element;
        }
        public UIElement Element { get; }
    }
}
