/*
 * Holds one shared menu background, which the static constructor creates as the low-memory
 * variant.
 */
using UnityEngine;

namespace Evolution.IndianHunter.Preloader
{
    public static class MenuBackground
    {
        public static IMenuBackground Instance
        {
            get;
            private set;
        }

        static MenuBackground()
        {
            Instance = new LowMemoryBackground();
        }
    }
}
