/*
 * Declares delegate signatures for character movement and generic state-change notifications.
 */
namespace Evolution.IndianHunter.Character
{
	public delegate void CharacterMovedHandler(CharacterBase character);

	public delegate void CharacterStateChangedHandler<T>(CharacterBase character, T state);
}
