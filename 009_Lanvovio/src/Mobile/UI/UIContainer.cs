using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Xml.Linq;
using System.IO;

namespace Lanvovio.Mobile.UI
{
	/// <summary>
	/// Contains and parses system GUI.
	/// </summary>
	public sealed class UIContainer : MonoBehaviour, IContainer, IVisualComponent, IComponent, IDisposable
	{
		#region Events

		public event SizeChangedHandler	SizeChanged											{ add { this._SizeChanged		+= value; }	remove { this._SizeChanged		-= value; } }	SizeChangedHandler	_SizeChanged;
		public event PositionChangedHandler PositionChanged								{ add { this._PositionChanged	+= value; }	remove { this._PositionChanged	-= value; } }	PositionChangedHandler	_PositionChanged;

		/// <summary>
		/// Loads a <see cref="Control"/> from the specified <see cref="Stream"/>.
		/// </summary>
		/// <param name="stream">The <see cref="Stream"/>.</param>
		/// <param name="registerCallback">A callback method invoked when registering new elements.</param>
		/// <param name="parent">The parent.</param>
		public void LoadXml (Stream stream, Action<UIXmlParser> registerCallback = null, IContainer parent = null)
		{
			var _Parser = new UIXmlParser();
			_Parser.RegisterType<Container>("Container");
			
			if (registerCallback != null)
				registerCallback (_Parser);
			// "Container" is registered before the callback runs, so the callback sees that
			// registration. With no parent given, loaded elements attach to this container.
			_Parser.LoadXml (stream, parent ?? this);
		}
		
		/// <summary>
		/// Loads a <see cref="Control"/> from the specified XML file.
		/// </summary>
		/// <param name="sourceFile">The source file.</param>
		/// <param name="registerCallback">A callback method invoked when registering new elements.</param>
		/// <param name="parent">The parent.</param>
		public void LoadXml (string sourceFile, Action<UIXmlParser> registerCallback = null, IContainer parent = null)
		{
			var _Parser = new UIXmlParser();
			_Parser.RegisterType<Container>("Container");
			
			if (registerCallback != null)
				registerCallback (_Parser);
			_Parser.LoadXml (sourceFile, parent ?? this);
		}
		#endregion
		
		#region UnityEngine
		/// <summary>
		/// The last screen size reported through SizeChanged, in pixels.
		/// </summary>
		private Vector2						_ScreenSize								= Vector2.zero;

		void	Awake()
		{
			Debug.Log ("Starting UIContainer");

			// _ScreenSize starts at zero, so the first Awake raises SizeChanged with an old size
			// of (0,0) unless the screen itself reports 0x0. Only handlers subscribed before Awake
			// receive it.
			if (_ScreenSize.x != Screen.width || _ScreenSize.y != Screen.height)
			{
				var _OldSize = _ScreenSize;
				_ScreenSize = new Vector2(Screen.width, Screen.height);
				// The handler is copied to a local first, so an unsubscribe between the null check
				// and the call cannot leave a null delegate to invoke.
				var _Handler = _SizeChanged;
				if (_Handler != null)
				{
					_Handler (this._ScreenSize, _OldSize);
				}
			}
			Debug.Log ("Finished Awake");
		}
		
		void	Update()
		{
			// Each child is cast to Control. Adding or removing children from inside a child's
			// Update changes _Children during the foreach and throws InvalidOperationException.
			foreach (Control _Child in _Children)
			{
				_Child.Update();
			}
		}
		
		void	OnGUI()
		{
			// Children draw in list order, so a child at a higher index is drawn over earlier
			// ones.
			foreach (Control _Child in _Children)
			{
				_Child.Draw();
			}
		}
		#endregion
		
		#region IContainer
		private List<object>				_Children								= new List<object>();

		public bool				HasChildren
		{
			get { return _Children.Count > 0; }
		}
		
		public int				ChildCount
		{
			get { return _Children.Count; }
		}
		
		public object[]			Children
		{
			// Returns a copy, so changing the array does not change the children.
			get { return _Children.ToArray(); }
		}
		
		private	bool			_Enabled								= false;
		public bool				Enabled
		{
			get { return _Enabled; }
			set { _Enabled = value; }
		}
		#endregion

		#region IContainer
		/// <summary>
		/// A new child element has been added.
		/// </summary>
		public event ChildHandler								ChildAdded;
		
		/// <summary>
		/// A child has been removed from the container.
		/// </summary>
		public event ChildHandler								ChildRemoved;

		/// <summary>
		/// Determines whether this container has the specified child.
		/// </summary>
		/// <param name="child">The child.</param>
		/// <returns>
		/// 	<c>true</c> if the object is a child element; otherwise, <c>false</c>.
		/// </returns>
		public bool				HasChild(object child)
		{
			return _Children.Contains(child);
		}
		
		/// <summary>
		/// Determines whether this container accepts a child.
		/// </summary>
		/// <param name="child">The child.</param>
		/// <returns>
		/// 	<c>true</c> if the specified child is accepted; otherwise, <c>false</c>.
		/// </returns>
		public bool				AcceptsChild(object child)
		{
			return	child is Control ||
					child is Container;
		}
		
		/// <summary>
		/// Adds the child.
		/// </summary>
		/// <param name="child">The child.</param>
		/// <returns></returns>
		public bool				AddChild(object child)
		{
			return AddChild(child, _Children.Count);
		}

		/// <summary>
		/// Adds the child at a specific index.
		/// </summary>
		/// <param name="child">The child.</param>
		/// <param name="index">The index.</param>
		/// <returns></returns>
		public bool				AddChild(object child, int index)
		{
			// Non-accepted types and children already in the list are rejected with false rather
			// than an exception.
			if (AcceptsChild(child) && !HasChild(child))
			{
				var _AsChild = child as IChild;
				// A child that already has a parent must be removed from it first; otherwise this
				// throws.
				if (_AsChild != null && _AsChild.HasParent)
					throw new CoreException("Child has already a parent");
				
				// An index at or past the end appends. A negative index makes List.Insert throw
				// ArgumentOutOfRangeException.
				if(index >= _Children.Count)
				{
					_Children.Add(child);
				}else _Children.Insert(index, child);

				// Only IChild children get a parent set. Any other accepted type is stored without
				// a parent link.
				if (_AsChild != null)
					SetParent(child, this);
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Removes the specifed child.
		/// </summary>
		/// <param name="child">The child.</param>
		/// <returns></returns>
		public bool				RemoveChild(object child)
		{
			int idx = _Children.IndexOf(child);
			if(idx > -1)
			{
				_Children.RemoveAt(idx);
				var _AsChild = child as IChild;
				if (_AsChild != null)
					SetParent(child, null);
				return true;
			}
			return false;
		}

		void					SetParent(object child, IContainer value)
		{
			var _ControlChild = child as Control;

			if (_ControlChild != null)
			{
				_ControlChild.Parent = value;
			}else
				throw new CoreException (string.Format("SetParent not implemented for type \"{0}\" in type \"{1}\"", child.GetType(), GetType()));
		}

		/// <summary>
		/// Removes all children.
		/// </summary>
		/// <param name="dispose">if set to <c>true</c> all childs will be disposed, otherwise not.</param>
		/// <returns></returns>
		public IEnumerable<T>	RemoveChilds<T>(bool dispose = false)
		{
			// The matches are copied into a list before anything is removed. RemoveChild changes
			// _Children, and enumerating the query directly while removing would throw.
			var _Removed = new List<T>(from _Child in _Children
			where _Child is T
			select (T)_Child);
			
			foreach(var _Child in _Removed)
			{
				RemoveChild(_Child);
				var _AsDisposable = _Child as IDisposable;
				// Children are always removed; they are only disposed when dispose is true and
				// they implement IDisposable.
				if (dispose && _Child is IDisposable)
				{
					_AsDisposable.Dispose();
				}
			}
			return _Removed;
		}
		#endregion
		
		#region IVisualComponent
		public event TouchEventHandler			TouchesBegan									{ add { this._TouchesBegan	+= value; }	remove { this._TouchesBegan	-= value; } }	TouchEventHandler	_TouchesBegan;
		public event TouchEventHandler			TouchesMoved									{ add { this._TouchesMoved	+= value; }	remove { this._TouchesMoved	-= value; } }	TouchEventHandler	_TouchesMoved;
		public event TouchEventHandler			TouchesEnded									{ add { this._TouchesEnded	+= value; }	remove { this._TouchesEnded	-= value; } }	TouchEventHandler	_TouchesEnded;
		public event Action						Click											{ add { this._Click			+= value; }	remove { this._Click			-= value; } }	Action				_Click;

/// <summary>
		/// Gets or sets the position of the control.
		/// </summary>
		/// <value>The position.</value>
		public Vector2			Position															{ get { return new Vector2(0,0); } set { } }
		/// <summary>
		/// Gets or sets the size of the control.
		/// </summary>
		/// <value>The size.</value>
		public Vector2			Size																{ get { return new Vector2(Screen.width,Screen.height); } set { } }
	
		/// <summary>
		/// Gets or sets the global position.
		/// </summary>
		/// <value>The global position.</value>
		public Vector2			GlobalPosition														{ get { return Position; } set { } }
		/// <summary>
		/// Gets or sets the global size.
		/// </summary>
		/// <value>The global size.</value>
		public Vector2			GlobalSize															{ get { return Size; } set { } }
		/// <summary>
		/// Gets or sets the x-coordinate of this control.
		/// </summary>
		/// <value>The x.</value>
		public float 			X																	{ get { return 0; } set { } }
		
		/// <summary>
		/// Gets or sets the y-coordinate of this control.
		/// </summary>
		/// <value>The y.</value>
		public float 			Y																	{ get { return 0; } set { } }

		/// <summary>
		/// Gets or sets the width.
		/// </summary>
		/// <value>The width.</value>
		public float 			Width																{ get { return Screen.width; } set { } }
		
		/// <summary>
		/// Gets or sets the height.
		/// </summary>
		/// <value>The height.</value>
		public float 			Height																{ get { return Screen.height; } set { } }

		/// <summary>
		/// Fixed values: this container is always visible at (0,0), and its setters ignore
		/// assignments.
		/// </summary>
		public bool				Visible															{ get { return true; } set { } }
		public bool				IgnoreInput														{ get { return true; } set { } }
		
		public Vector2			GetPosition														(Control target, Vector2? position = null){ return new Vector2(0,0); }
		#endregion
		
		#region IComponent
		public String	Name																				{ get { return "GameHUD"; } set { } }
		public object	Tag																					{ get { return null; } set { } }
		
		void IComponent.Update ()
		{
		}
		#endregion
		
		#region IDisposable
		public void				Dispose ()
		{
		}
		#endregion

		public UIContainer() {
		}
	}
}
