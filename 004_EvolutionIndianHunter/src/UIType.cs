/*
 * Broad interface kinds; Undefined is first, so it is the default.
 */
namespace Evolution.IndianHunter {
	public enum UIType
	{
		Undefined,
		UI,
		Game,
		IngameMenu
	}
}
