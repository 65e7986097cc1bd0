namespace Evolution 
{ 	
	/// <summary>
	/// Contains all currently known text field types.
	/// </summary>
	public enum ETextFieldType { Username, Password, Email, PromotionCode };
}
