using Evolution.Components.Character.Quests;
using Evolution.Quests;

namespace Evolution.IndianHunter.Quests.Conditions
{
    /// <summary>
    /// A condition representation which completes the quest when a animal with the given name was killed.
    /// </summary>
    /// 
    public class CoyoteDefeatConditionInfo : ConditionInfo
    {
        private string _Name;
        /// <summary>
        /// The name of the animal.
        /// </summary>
        public string name
        {
            get { return _Name; }
            private set { _Name = value; }
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="CoyoteDefeatConditionInfo" /> class.
        /// </summary>
        public CoyoteDefeatConditionInfo(string name)
            : base()
        {
            // Set once here; the private setter keeps the name fixed for every condition created
            // from this info.
            this.name = name;
        }
        /// <summary>
        /// Each call returns a new CoyoteDefeatCondition sharing this info instance.
        /// </summary>
        protected override Condition CreateConditionObject(QuestContext context)
        {
            return new CoyoteDefeatCondition(context, this);
        }
    }
}
