/*
 * Lets a child report its IContainer parent and whether one exists.
 */
namespace Lanvovio.Mobile
{
    public interface IChild
    {
        IContainer Parent { get; }
        bool HasParent { get; }
    }
}
