using Evolution.Components.Character.Quests;
using Evolution.Quests;

namespace Evolution.IndianHunter.Quests.Conditions
{
    /// <summary>
    /// A condition representation which completes the quest when the
    /// lead wolf of a group has died.
    /// previous wolf: dewd_wolf
    /// after wolf: dewd_wolfchild
    /// </summary>
    /// 
    public class LeadWolfDiedConditionInfo : ConditionInfo
    {

        /// <summary>
        /// Holds one scene object name, passed to GameObject.Find when the condition starts.
        /// </summary>
        private string _WolfNames;
        /// <summary>
        /// The name of the lead wolf.
        /// </summary>
        /// 
        public string wolfNames
        {
            get { return _WolfNames; }           
            private set { _WolfNames = value; }
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="LeadWolfDiedConditionInfo" /> class.
        /// </summary>
        public LeadWolfDiedConditionInfo(string wolfName)
            : base()
        {
            // Fixed here by the private setter; a null name makes the condition skip the lookup
            // and never subscribe.
            this.wolfNames = wolfName;
        }
        protected override Condition CreateConditionObject(QuestContext context)
        {
            return new LeadWolfDiedCondition(context, this);
        }
    }
}
