/*
 * Single event kinds: sound, music or animation; Sound is the default.
 */
namespace Evolution.IndianHunter.World.Triggers
{
	public enum SingleEventType
	{
		Sound,
		Music,
		Animation
	}

}
