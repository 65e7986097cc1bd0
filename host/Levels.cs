namespace Evolution.Host
{
	public static partial class Scenes
	{
		/// <summary>The levels' scenes, by the scene name each Level converts to.</summary>
		private static void RegisterLevels()
		{
		}
	}
}
