/*
 * Describes an object holding BehaviourBase instances, with count and membership queries and add
 * and remove operations that report success.
 */
namespace Lanvovio.Mobile
{
    public interface IBehaviourContainer
    {
        bool HasBehaviours { get; }
        int BehaviourCount { get; }

        BehaviourBase[] Behaviours { get; }

        bool AcceptsBehaviour(BehaviourBase behaviour);
        bool HasBehaviour(BehaviourBase behaviour);
        bool AddBehaviour(BehaviourBase behaviour);
        bool RemoveBehaviour(BehaviourBase behaviour);
    }
}
