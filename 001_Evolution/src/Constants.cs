namespace Evolution
{
    /// <summary>
    /// General constants shared across the game.
    /// </summary>
    public static class Constants {
		/// <summary>
		/// Shared default page size; changing it affects every user of this constant.
		/// </summary>
		public const int DEFAULT_PAGE_SIZE = 20;
	}
}
