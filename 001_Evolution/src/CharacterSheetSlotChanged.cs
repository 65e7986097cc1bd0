/*
 * Declares the callback type that receives the character sheet slot that changed.
 */
namespace Evolution
{
    public delegate void CharacterSheetSlotChanged(CharacterSheetSlot slot);
}
