/*
 * Character states, numbered implicitly 0 to 4 in declaration order.
 */
namespace Evolution.IndianHunter.Character
{
	public enum CharacterState
	{
		Normal,
		Combat,
		CombatShoot,
		Dead,
		Injured

	}
}
