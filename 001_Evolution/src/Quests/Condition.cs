using UnityEngine;
using Lanvovio;
namespace Evolution.Quests
{
    /// <summary>
    /// Handlers receive the condition itself plus its new boolean state.
    /// </summary>
    public delegate void ConditionStateChangedHandler(Condition sender, bool state);
}
