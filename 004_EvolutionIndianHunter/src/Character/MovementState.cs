/*
 * Movement states; Unknown comes first, so a default value is Unknown.
 */
namespace Evolution.IndianHunter.Character
{
	public enum MovementState
	{
		Unknown,
		Idle,
		Sneak,
		Walk,
		Run,
		IdleA,
		IdleB,
		IdleC,
		Charge,
		Trot,
		CharMount,
		Riding,
		WalkBack,
		SneakBack,
		Jump
	}

}
