namespace Evolution
{ 	
	/// <summary>
	/// Contains all currently known database tasks.
	/// </summary>
	public enum EDTS { Insert, Select, SelectAll, Count, Join, LeftJoin, RightJoin, DuplUpdate, Update };
}
