using Evolution.Quests;
using Evolution.Quests.Conditions;

namespace Evolution.Components.Character.Quests.Conditions {
  /// <summary>
  /// The time limit of a challenge level: the condition completes when MaxTime seconds have run
  /// out; the challenge timer display counts the time up.
  /// </summary>
  public class ChallengeTimerConditionInfo : ConditionInfo {
    public float MaxTime { get; private set; }

    public ChallengeTimerConditionInfo(float maxTime) {
      MaxTime = maxTime;
    }

    protected internal override Condition CreateConditionObject(QuestContext context) {
      return new TimerCondition(context, this, "ChallengeTimer", MaxTime);
    }
  }
}
