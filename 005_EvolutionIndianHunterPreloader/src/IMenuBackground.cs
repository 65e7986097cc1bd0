using System.Collections;
using Lanvovio.Mobile;

namespace Evolution.IndianHunter.Preloader
{
	/// <summary>
	/// Small interface to avoid overhead by using inheritance when we are not even using the inherited methods.
	/// </summary>
	public interface IMenuBackground
	{
		/// <summary>
		/// Sets the background UIContainer context, this points to the same preloaded UIContainer
		/// </summary>
		/// <value>The UIController.</value>
		IContainer UIParent
		{
			get;

			set;
		}
		
		/// <summary>
		/// Loads the Menu Background accordingly
		/// </summary>
		/// <remarks>
		/// This class also loads the menu's configuration mostly.
		/// </remarks>
		IEnumerable Load();
	}
}
