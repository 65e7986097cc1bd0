using Evolution;
using Evolution.Quests;

namespace Evolution {
	/// <summary>
	/// A generic character interface
	/// </summary>
	public interface ICharacter {
		/// <summary>
		/// The quest manager of a character.
		/// </summary>
		QuestManager Quests { get; }

		/// <summary>
		/// Stores the current inventory of character.
		/// </summary>
		Inventory Inventory { get; }

		/// <summary>
		/// Stores current item assignment of a character.
		/// </summary>
		CharacterSheet Sheet { get; }
	}
}
