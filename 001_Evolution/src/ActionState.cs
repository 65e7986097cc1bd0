namespace Evolution {
	/// <summary>
	/// Action states that relate to specific behaviours within the most basic
	/// actions within the game.
	/// </summary>
	public enum ActionState
    {
		/// <summary>
		/// Values follow declaration order, so inserting a member renumbers every later state.
		/// </summary>
		Started,
		Stopped,
		Paused,
		Continued,
		Cancelled,
		Enter,
		Exit,
		Updated,
		On,
		Off
	} 
}
