/*
 * Contract for visible, sized and positioned components with touch, click, size and position
 * events, plus the delegates and alignment enums that UI code shares.
 */
using System;
using UnityEngine;

namespace Lanvovio.Mobile.UI
{
    public interface IVisualComponent : IComponent
    {
        /// <summary>
        /// Touch events pass a TouchEvent; Click passes nothing.
        /// </summary>
        event TouchEventHandler TouchesBegan;
        event TouchEventHandler TouchesMoved;
        event TouchEventHandler TouchesEnded;
        event Action Click;

        event SizeChangedHandler SizeChanged;
        event PositionChangedHandler PositionChanged;

        Vector2 Position { get; set; }
        Vector2 Size { get; set; }

        Vector2 GlobalPosition { get; set; }

        float X { get; set; }
        float Y { get; set; }
        float Width { get; set; }
        float Height { get; set; }
        bool Visible { get; set; }
        bool IgnoreInput { get; set; }
    }

    public delegate void TouchEventHandler(TouchEvent args);

    /// <summary>
    /// Change handlers receive the new value first, then the old one.
    /// </summary>
    public delegate void PositionChangedHandler(Vector2 newPosition, Vector2 oldPosition);
    public delegate void SizeChangedHandler(Vector2 newSize, Vector2 oldSize);

    /// <summary>
    /// These two pass the sender first; SliderValueChanged also puts the new value before the old.
    /// </summary>
    public delegate void VisibleChangedHandler(Control control, bool visible);

    public delegate void SliderValueChanged(Slider sender, float value, float oldValue);
    public delegate void TextChangedHandler(string newText, string oldText);
    public delegate void TextureChangedHandler(Texture newTexture, Texture oldTexture);

    /// <summary>
    /// Here the order is reversed: previous parent first, new parent second.
    /// </summary>
    public delegate void ParentChangedEvent(IContainer previousParent, IContainer newParent);

    public enum HorizontalAlignment
    {
        Left, Right, Center
    }
    public enum VerticalAlignment
    {
        Top, Bottom, Center
    }
}
