/*
 * Lists the animal kinds with explicit integer values 0 through 20, so each name keeps its number
 * even if members are reordered or new ones are added.
 */
using UnityEngine;

namespace Evolution.IndianHunter
{
	public enum AnimalType
	{
		Beaver			= 0,
		Badger			= 1,
		Bison			= 2,
		Raccoon			= 3,
		Elk				= 4,
		Hare			= 5,
		Grizzly			= 6,
		Rattlesnake		= 7,
		Coyote			= 8,
		PrairieDog		= 9,
		Mustang			= 10,
		Cougar			= 11,
		RedtailBussard	= 12,
		Vulture			= 13,
		Wapiti			= 14,
		Wolf			= 15,
		Porcupine		= 16,
		Turkey			= 17,
		Wolverine		= 18,
		BlackBear		= 19,
		Eagle			= 20,
	}

}
