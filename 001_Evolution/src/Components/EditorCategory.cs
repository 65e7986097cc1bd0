/*
 * Lists two editor categories, Nature and Misc, valued 0 and 1.
 */
namespace Evolution.Components
{
    public enum EditorCategory
    {
        Nature, Misc
    }
}
