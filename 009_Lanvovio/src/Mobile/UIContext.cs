/*
 * Declares the handler type for UIContext events that report a component.
 */
using Lanvovio.Mobile.UI;

namespace Lanvovio.Mobile
{
    public delegate void UIContextEventHandler(UIContext sender, IComponent component);
}
