/*
 * Holds one achievement's title, description, point value and whether it is hidden or already
 * earned.
 */
namespace Evolution.Achievements
{
	internal class Achievement
	{
		public string Titel { get; set; }
		public bool Hidden { get; set; }
		public string Description { get; set; }
		public short Points { get; set; }
		public bool Achieved { get; set; }

		public Achievement()
		{
			Hidden = true;
		}
	}
}
