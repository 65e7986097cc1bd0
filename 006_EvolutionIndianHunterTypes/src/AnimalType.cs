/*
 * Names the game's 21 animal kinds as an enum, valued 0 (Beaver) to 20 (Eagle) in declaration
 * order.
 */
namespace Evolution.IndianHunter.Types
{
    public enum AnimalType
    {
        Beaver,
        Badger,
        Bison,
        Raccoon,
        Elk,
        Hare,
        Grizzly,
        Rattlesnake,
        Coyote,
        PrairieDog,
        Mustang,
        Cougar,
        RedtailBussard,
        Vulture,
        Wapiti,
        Wolf,
        Porcupine,
        Turkey,
        Wolverine,
        BlackBear,
        Eagle
    }
}
