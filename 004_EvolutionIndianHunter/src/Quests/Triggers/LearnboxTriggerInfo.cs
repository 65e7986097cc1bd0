using Evolution.Components.Character.Quests;
using Evolution.Quests;

namespace Evolution.IndianHunter.Quests.Triggers
{
    /// <summary>
    /// /learnbox quest trigger info
    /// </summary>
    internal class LearnboxTriggerInfo : TriggerInfo
    {
        /// <summary>
        /// Gets the type of the box.
        /// </summary>
        public IH_ItemType Type { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="LearnboxTriggerInfo" /> class.
        /// </summary>
        /// <param name="type">The type.</param>
        public LearnboxTriggerInfo(IH_ItemType type)
        {
            // The private setter means Type is assigned only here, so the box type stays fixed
            // once constructed.
            Type = type;
        }

        /// <summary>
        /// Creates the condition object.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        protected override Trigger CreateConditionObject(QuestContext context)
        {
            // Each call builds a separate trigger bound to the given context and to this info, so
            // different quest contexts never share one trigger instance.
            return new LearnboxTrigger(context, this);
        }
    }
}
