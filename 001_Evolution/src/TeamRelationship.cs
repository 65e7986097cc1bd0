namespace Evolution 
{ 	
	/// <summary>
	/// Describes all the currently implied team relationships between
	/// game objects, groups of NPCs, humans, animals, all the things.
	/// </summary>
	public enum TeamRelationship			{ Neutral, Allied, Enemy}
}
