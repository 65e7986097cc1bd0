using System.Linq;
using Evolution.Quests;
using Evolution.IndianHunter.Character.Player;
using Evolution.IndianHunter.Character;
using Lanvovio.Mobile;

namespace Evolution.IndianHunter.Quests.Conditions
{
    /// <summary>
    /// A condition which is completed when the player character changed into
    /// a sprecific state.
    /// </summary>
    class CharacterStateChangedCondition : Condition
    {

        private PlayerCharacter _PlayerCharacter;

        private CharacterStateChangedConditionInfo _Info;
        /// <summary>
        /// The info representation from which this condition was created.
        /// </summary>
        public CharacterStateChangedConditionInfo Info
        {
            get { return _Info; }
            private set { _Info = value; }
        }


        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="CharacterStateChangedCondition" /> class.
        /// </summary>
        /// <param name="context">The context this condition occurs in.</param>
        /// <param name="info">The info representation from which this
        /// condition is created.</param>
        public CharacterStateChangedCondition(QuestContext context, CharacterStateChangedConditionInfo info)
            : base(context)
        {
            Info = info;
        }

        protected override void Start()
        {

            base.Start();
            // The player reference is kept so Stop detaches from the same instance it subscribed
            // to.
            _PlayerCharacter = EvoApplication.PlayerCharacter as PlayerCharacter;
            _PlayerCharacter.StateChanged += HandleCharacterStateChanged;
            Resume();

        }

        /// <summary>
        /// Only the new state is checked; the character argument is ignored.
        /// </summary>
        public void HandleCharacterStateChanged(CharacterBase character, CharacterState state)
        {
            // Only a change into the exact state held by the info completes; all other state
            // changes are ignored.
            if (Info.State == state) // passt der State auch zu unserer ConditionInfo?
            {
                Completed = true;
            }

        }

        protected override void Stop()
        {
            // The check and the reset to null let Stop run before Start or twice, as Pause also
            // calls it.
            if(_PlayerCharacter != null)
            {
                _PlayerCharacter.StateChanged -= HandleCharacterStateChanged;
                _PlayerCharacter = null;
            }
        }

        protected override void Pause()
        {
            Stop();
        }

        protected override void Resume()
        {
            if (_PlayerCharacter == null)
            {
                _PlayerCharacter = EvoApplication.PlayerCharacter as PlayerCharacter;
                _PlayerCharacter.StateChanged += HandleCharacterStateChanged;
            }
        }
    }
}
