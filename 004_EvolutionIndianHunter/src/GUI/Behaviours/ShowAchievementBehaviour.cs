/*
 * Opens the achievement UI through AchievementManager on each click, after writing a line to
 * IHDebug's log.
 */
using Evolution.Achievements;
using Evolution.IndianHunter.GUI.Controls;
using Lanvovio.Mobile;

namespace Evolution.IndianHunter.GUI.Behaviours
{
    class ShowAchievementBehaviour : BehaviourGenericBase<IHButton>
    {
        private IHButton _Target;

        protected override void Deinitialize(IHButton target)
        {
            target.Click -= HandleTargetClicked;
            _Target = null;
        }

        protected override void Initialize(IHButton target)
        {
            _Target = target;
            target.Click += HandleTargetClicked;
        }

        private void HandleTargetClicked()
        {
            IHDebug.Instance.Log("CLICKED DA B UTTON");
            AchievementManager.Instance.ShowAchievementUI();
        }
    }
}
