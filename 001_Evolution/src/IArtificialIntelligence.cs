namespace Evolution {
	/// <summary>
	/// Drives one character; each Update call processes a single decision.
	/// </summary>
	public interface IArtificialIntelligence {
		/// <summary>
		/// The character instance, the AI should be applied to.
		/// </summary>
		ICharacter Character { get; }

		/// <summary>
		/// Needs to be called in order to process a decision.
		/// </summary>
		void Update ();
	}
}
