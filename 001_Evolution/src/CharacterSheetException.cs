using System;

namespace Evolution
{
    /// <summary>
    /// Thrown when an item is put into a character sheet slot that cannot take it.
    /// </summary>
    public class CharacterSheetException : Exception
    {
        public CharacterSheetException(string message)
            : base(message)
        {
        }
    }
}
