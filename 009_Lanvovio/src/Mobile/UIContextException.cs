using System;

namespace Lanvovio.Mobile
{
	/// <summary>
	/// Raised with the UIContext in which the failure happened. Each constructor stores that
	/// context.
	/// </summary>
	public class UIContextException : CoreException
	{
		public UIContext Context { get; private set;}

		public UIContextException(UIContext context) : base()
		{
			this.Context = context;
		}
		
		public UIContextException(UIContext context, string message) : base(message)
		{
			this.Context = context;
		}

		public UIContextException(UIContext context, string message, Exception inner) : base(message, inner)
		{
			this.Context = context;
		}
	}
}
