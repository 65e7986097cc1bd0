/*
 * Holds no state; the class has only an empty parameterless constructor.
 */
using System;
using Evolution;
using Evolution.IndianHunter.Character.NPC;

namespace Evolution.IndianHunter.Character.NPC.AI
{
    public sealed class Memory
    {
        #region Constructors

        public Memory()
        {
        }

        #endregion
    }
}
