/*
 * Base for visual elements: it stores a local position, size, alignment, alpha and visibility, and
 * turns them into a cached screen position relative to a visual parent. Changing position, size,
 * alignment or parent clears the cache, and the next GlobalPosition read rebuilds it through
 * CalculateGlobalPosition, which reads the parent's GlobalPosition in turn. Draw renders the
 * control and then its children depth-first, while Update runs children before behaviours. The
 * Parent setter keeps a subscription to the parent's SizeChanged so FitToParent and right, bottom
 * or centre alignment follow the parent.
 */
using UnityEngine;
using System;
using Lanvovio.Mobile.UI.Converter;
using System.Linq;

namespace Lanvovio.Mobile.UI
{
    public abstract class Control : Component, IVisualComponent, IChild
    {
        // the internal position of the element
        private Vector2 _Position = new Vector2(0, 0);

        // the internal global position of the element
        private Vector2 _GlobalPosition = new Vector2(0,0);

        // if the global position has already been calculated
        private bool _GlobalPositionCalculated = false;

        // the internal size of the element
        private Vector2 _Size = new Vector2(0, 0);

        /// <summary>
        /// Alpha is only stored here; subclasses apply it to GUI.color when they draw.
        /// </summary>
        private float _Alpha = 1f;

        /// <summary>
        /// Guards Draw against re-entry while this control or its children are being drawn.
        /// </summary>
        private bool _IsDrawing = false;

        private bool _FitToParent = false;

        private bool _Visible = true;

        private bool _IsDisabled = false;

        private HorizontalAlignment _HAlign = HorizontalAlignment.Left;

        private VerticalAlignment _VAlign = VerticalAlignment.Top;

        // the internal container the UIElement lives in
        private IContainer _Parent;

        private VisibleChangedHandler _VisibleChanged;
        private SizeChangedHandler _SizeChanged;
        private PositionChangedHandler _PositionChanged;
        private ParentChangedEvent _ParentChangeEvent;

        /// <summary>
        /// Initializes a new instance of the <see cref="Mobile.UI.Control"/> class.
        /// </summary>
        protected Control(string name) : base(name) {
            TouchesBegan += HandleTouchesBegan;

            IgnoreInput = false;
        }


        #region Properties

        /// <summary>
        /// Gets or sets the position this control.
        /// </summary>
        /// <value>The position.</value>
        [XmlTypeConverter(typeof(Vector2Converter))]
        public virtual Vector2 Position {
			get {
				return _Position;
			}
			set {
                Vector2 oldPosition = _Position;
				_Position = value;
                _GlobalPositionCalculated = false;

                // PositionChanged fires on every set, even when the value is unchanged, unlike
                // SizeChanged.
                if (_PositionChanged != null)
                {
					_PositionChanged(_Position, oldPosition);
				}
			}
		}
		
		public float Alpha {
			get {
				return _Alpha;
			}
			set {
				_Alpha = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the size of this control.
		/// </summary>
		/// <value>The size.</value>
        [XmlTypeConverter(typeof(Vector2Converter))]
        public virtual Vector2 Size {
			get {
				return _Size;
			}
			set {
				if (_Size != value)
				{
                    Vector2 oldSize = _Size;
					_Size = value;
					// Right, bottom and centre alignment place the control by its size.
					_GlobalPositionCalculated = false;

					if (_SizeChanged != null)
                    {
						_SizeChanged(_Size, oldSize);
					}
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the global position.
		/// </summary>
		/// <value>The global position.</value>
        [XmlTypeConverter(typeof(Vector2Converter))]
        public virtual Vector2 GlobalPosition {
			get {
				// The global position is cached and rebuilt only after a position, size, alignment,
				// parent or parent size change clears the flag. A parent that moves does not clear
				// it here.
				if (!_GlobalPositionCalculated) {
					_GlobalPosition = CalculateGlobalPosition(Position);
					
					_GlobalPositionCalculated = true;
				}
				
				return _GlobalPosition;
			}
			set {
				// Moves the local position by the change on the screen; against a visual parent,
				// right and bottom alignment measure inward, so they move the other way.
				Vector2 delta = value - GlobalPosition;
				if (Parent is IVisualComponent)
				{
					if (HAlign == HorizontalAlignment.Right) delta.x = -delta.x;
					if (VAlign == VerticalAlignment.Bottom) delta.y = -delta.y;
				}
				// Example: moving a left-aligned control from global (110, 220) to (150, 220)
				// gives delta (40, 0) and adds 40 to local x; a right-aligned one subtracts 40,
				// which also moves it 40 to the right.
				Position += delta;
				_GlobalPositionCalculated = false;
			}
		}
		
		
		public HorizontalAlignment HAlign {
			get {
				return _HAlign;
			}
			set {
				_HAlign = value;
				_GlobalPositionCalculated = false;
			}
		}
		
		public VerticalAlignment VAlign {
			get {
				return _VAlign;
			}
			set {
				_VAlign = value;
				_GlobalPositionCalculated = false;
			}
		}
		
		
		public float X {
			get {
				return _Position.x;
			}
			set {
                Vector2 oldPosition = _Position;

                // Only the x component is written; PositionChanged still fires whether or not the
                // value changed.
                _Position.x = value;

				_GlobalPositionCalculated = false;

                if (_PositionChanged != null)
                {
					_PositionChanged(_Position, oldPosition);
				}
			}
		}
		
		public float Y {
			get {
				return _Position.y;
			}
			set {
                Vector2 oldPosition = _Position;

                _Position.y = value;
				_GlobalPositionCalculated = false;

                if (_PositionChanged != null)
                {
					_PositionChanged(_Position, oldPosition);
				}
			}
		}
		
		public float Width {
			get {
				return _Size.x;
			}
			set {
				// Width and Height compare only their own component, so an equal value raises no
				// SizeChanged.
				if (_Size.x != value)
				{
					Vector2 oldSize = _Size;
                    _Size.x = value;
					_GlobalPositionCalculated = false;
	
					if (_SizeChanged != null)
                    {
						_SizeChanged(_Size, oldSize);
					}
				}

			}
		}
		
		public float Height {
			get {
				return _Size.y;
			}
			set {
				if (_Size.y != value)
				{
					Vector2 oldSize = _Size;
                    _Size.y = value;
					_GlobalPositionCalculated = false;
	
					if (_SizeChanged != null)
                    {
						_SizeChanged(_Size, oldSize);
					}
				}

			}
		}

        public virtual bool Visible
        {
            get
            {
                return _Visible;
            }
            set
            {
                if (value != _Visible)
                {
                    _Visible = value;

                    if (_VisibleChanged != null)
                    {
                        _VisibleChanged(this, value);
                    }
                }
            }
        }

        /// <summary>
        /// When true, Container skips this control while routing touches.
        /// </summary>
        public virtual bool IgnoreInput { get; set; }

        /// <summary>
        /// When true, Container passes touches to this control even if the point lies outside its
        /// bounds.
        /// </summary>
        public virtual bool InputIgnoreSize { get; set; }

		public virtual bool FitToParent {
			get {
				return _FitToParent;
			}
			// The parent size is copied only when set to true while a visual parent exists; later
			// parent resizes are followed by HandleParentSizeChanged.
			set {
				_FitToParent = value;

				// did they wand to fit to parent, and do we have a parent
				if(value && HasParent)
				{
					var visualElement = Parent as IVisualComponent;

					if(visualElement != null)
						Size = visualElement.Size;
				}
			}
		}

        public virtual bool IsDisabled
        {
            get
            {
                return _IsDisabled;
            }
            set
            {
                _IsDisabled = value;

                // Runs UpdateInternal at once, so a visible control updates its children and
                // behaviours immediately.
                UpdateInternal();
            }
        }		
		#endregion

		#region Events
		public event VisibleChangedHandler VisibleChanged
		{
			add
			{
				_VisibleChanged += value;
			}
			remove
			{
				_VisibleChanged -= value;
			}
		}
		
		/// <summary>
		/// Occurs when size changed.
		/// </summary>
		public event SizeChangedHandler SizeChanged
		{
			add
			{
				_SizeChanged += value;
			}
			remove
			{
				_SizeChanged -= value;
			}
		}
		
		/// <summary>
		/// Occurs when position changed.
		/// </summary>
		public event PositionChangedHandler PositionChanged
		{
			add
			{
				_PositionChanged += value;
			}
			remove
			{
				_PositionChanged -= value;
			}
		}

		public event TouchEventHandler TouchesBegan
		{
			add
			{
			}
			remove
			{
			}
		}
		
		public event TouchEventHandler TouchesMoved
		{
			add
			{
			}
			remove
			{
			}
		}
		
		public event TouchEventHandler TouchesEnded
		{
			add
			{
			}
			remove
			{
			}
		}

        /// <summary>
        /// Virtual so subclasses can keep handlers; Button stores them and raises them on a click
        /// or a touch inside its bounds.
        /// </summary>
        public virtual event Action Click
        {
            add
            {
            }
            remove
            {
            }
        }

        public event ParentChangedEvent ParentChanged
        {
            add
            {
                _ParentChangeEvent += value;
            }
            remove
            {
                _ParentChangeEvent -= value;
            }
        }
		#endregion

		private void HandleParentPositionChanged(Vector2 newPosition, Vector2 oldPosition)
		{
			Position = newPosition;
		}
		
		private void HandleParentSizeChanged(Vector2 newSize, Vector2 oldSize)
		{
			// Alignment to the parent's right, bottom or centre moves with its size.
			_GlobalPositionCalculated = false;
			if(FitToParent){
				Size = newSize;
			}
		}
		
		/// <summary>
		/// The caller passes Position, so without a visual parent the local position is returned
		/// unchanged. Example: parent at (100, 50) with size (400, 300), child size (80, 40) and
		/// local (10, 20): Left/Top gives (110, 70); Right/Bottom gives (100+400-10-80,
		/// 50+300-20-40) = (410, 290); Center ignores the local offset and gives (100+200-40,
		/// 50+150-20) = (260, 180).
		/// </summary>
		private Vector2 CalculateGlobalPosition(Vector2 size)
        {
			IVisualComponent visualElement = Parent as IVisualComponent;
			
			Vector2 _globalPosition = new Vector2(size.x, size.y);
			
			if (visualElement != null)
			{
				switch (HAlign)
				{
					case HorizontalAlignment.Right:
						_globalPosition.x = visualElement.GlobalPosition.x + visualElement.Size.x - Position.x - Size.x;
						break;
								
					case HorizontalAlignment.Center:
						_globalPosition.x = visualElement.GlobalPosition.x + visualElement.Size.x / 2 - Size.x / 2;
						break;
								
					case HorizontalAlignment.Left:
						_globalPosition.x = visualElement.GlobalPosition.x + Position.x;
						break;
				}
				
				switch (VAlign)
				{
					case VerticalAlignment.Bottom:
						_globalPosition.y = visualElement.GlobalPosition.y + visualElement.Size.y - Position.y - Size.y;
						break;
							
					case VerticalAlignment.Center:
						_globalPosition.y = visualElement.GlobalPosition.y + visualElement.Size.y / 2 - Size.y / 2;
						break;
							
					case VerticalAlignment.Top:
						_globalPosition.y = visualElement.GlobalPosition.y + Position.y;
						break;
				}
			}
			
			return _globalPosition;
		}

		/// <summary>
		/// Determines if the point passed in is inside the control
		/// </summary>
		/// <returns><c>true</c>, if point was ined, <c>false</c> otherwise.</returns>
		/// <param name="point">Point.</param>
		public bool Contains(Vector2 point)
        {
			// Edges count as inside: a point exactly on the right or bottom edge returns true.
			Vector2 p = GlobalPosition;
			Vector2 s = Size;
			
			if(point.x < p.x || point.y < p.y)
				return false;
			else if(point.x > p.x + s.x || point.y > p.y + s.y)
				return false;
			
			return true;
		}
		
		public virtual void Draw() {
			// An invisible control skips its children as well; children are drawn after the
			// parent, so they appear over it.
			if (Visible && !_IsDrawing) {
				_IsDrawing = true;
				DrawInternal();
				if(HasChildren)					
					foreach(Control element in Children)
						element.Draw();
                _IsDrawing = false;
    		}
		}
		
		public override void LoadAssets() {
			// Iterates over a copy, so the loop is not disturbed if loading assets changes the
			// child list.
			foreach(Component element in _Children.ToArray())
                element.LoadAssets();
		}
		
		public override void UnLoadAssets() {
			foreach(Component element in _Children.ToArray())
                element.UnLoadAssets();
		}

		protected override void UpdateInternal()
		{
			// An invisible control updates neither its children nor its behaviours.
			if (Visible) {
				foreach (Component component in _Children) {
					component.Update();
				}

				// run all our behaviours after we've run our children so any animations or status updates *should* already be done.
				ExecuteBehaviours();
			}
		}

		protected void ExecuteBehaviours () {
			foreach(var behaviour in _Behaviours) {
				behaviour.Update();
			}
		}
		
		protected virtual void DrawInternal() {}
		
		protected virtual void Draw(Control control) {
			control.Draw();
		}
		
		public override void Dispose() {
			// Removes itself from the parent before the base disposal runs.
			if(Parent != null)
				Parent.RemoveChild(this);
			
			base.Dispose();
		}

		public virtual IContainer Parent {
			get {
				return _Parent;
			}
            protected internal set {
                IContainer oldParent = _Parent;

				_Parent = value;
                // Unhooks from the old visual parent and hooks the new one, applies FitToParent at
                // once, clears the cached position, then raises ParentChanged with old and new
                // parent.
                var oldVisual = oldParent as IVisualComponent;
                var visual = value as IVisualComponent;
                if(oldVisual != null)
                    oldVisual.SizeChanged -= HandleParentSizeChanged;

                if(visual != null) {
				    visual.SizeChanged += HandleParentSizeChanged;
                    if(FitToParent) Size = visual.Size;
                }
                _GlobalPositionCalculated = false;

                if(_ParentChangeEvent != null) _ParentChangeEvent(oldParent, value); 
			}
		}

		public bool HasParent {
			get {
				return !(Parent == null);
			}
		}

		private void HandleTouchesBegan(TouchEvent args) {
			TouchesEnded += HandleTouchesEnded;
		}
		
		private void HandleTouchesEnded(TouchEvent args) {
			TouchesEnded -= HandleTouchesEnded;
		}
		
		private void HandleStageTouchesEnded(TouchEvent args) {
			TouchesEnded -= HandleTouchesEnded;
		}
		
        protected internal virtual void OnTouchesBegan(TouchEvent args) {}
		
        protected internal virtual void OnTouchesMoved(TouchEvent args) {}
		
        protected internal virtual void OnTouchesEnded(TouchEvent args) {}
    }
}
