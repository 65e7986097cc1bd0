using Evolution.Quests;
using Evolution.Quests.Conditions;

namespace Evolution.Components.Character.Quests.Conditions {
  /// <summary>
  /// A time limit: the condition completes when Time seconds have run out; the timer display
  /// counts them down.
  /// </summary>
  public class TimerConditionInfo : ConditionInfo {
    public float Time { get; private set; }

    public TimerConditionInfo(float time) {
      Time = time;
    }

    protected internal override Condition CreateConditionObject(QuestContext context) {
      return new TimerCondition(context, this, "timer", Time);
    }
  }
}
