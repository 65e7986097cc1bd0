using Evolution.Components.Character.Quests.Conditions;
using Evolution.IndianHunter.GUI.Controls;
using Lanvovio.Mobile.UI;

namespace Evolution.IndianHunter.GUI.Behaviours
{
    class ChallengeTimerBehaviour : Lanvovio.Mobile.BehaviourGenericBase<IHButton>
    {
        private float _StartTime = 0;
        private float _CountDownTime = 0;
        private float _MaxTime;
        private IHButton _Target = null;
        private float _Time;

        protected override void Deinitialize(IHButton target)
        {
            EvoApplication.ActionChannels["TIMER"].Add(HandleAction);

            _Target.Visible = false;
            _Target = null;
        }

        protected override void Initialize(IHButton target)
        {
            EvoApplication.ActionChannels["TIMER"].Add(HandleAction);
            _Target = target;
            _Target.Visible = false;
        }

        private void HandleAction(ActionData data)
        {
            if ("ChallengeTimer" == data.Name && data.State == ActionState.Started)
            {
                ChallengeTimerConditionInfo conditionInfo = (ChallengeTimerConditionInfo)data.Tag;
                _MaxTime = conditionInfo.MaxTime;
                _Target.Visible = true;

                _StartTime = UnityEngine.Time.time;
            }

            if("ChallengeTimer" == data.Name && data.State == ActionState.Stopped)
            {
                _Target.Visible = false;
            }

            if("ChallengeTimerpoints" == data.Name && data.State == ActionState.Started)
            {
                // Timer punkte verrechnen
                if (data.Tag is int)
                {
                    float time = UnityEngine.Time.time - _StartTime + 1;
                    // um 10 punkte pro sekunde
                    StateManager.LevelStates.TimerPoints += UnityEngine.Mathf.Max(0, (int)data.Tag - ((int)time) * 10);
                    
                    _Target.Visible = false;
                }
            }
        }

        protected override void InternalUpdate()
        {
            float time = UnityEngine.Time.time - _StartTime + 1;

            if (time >= 0)
            {
                int minutes = UnityEngine.Mathf.Max(0, (int)(time / 60));
                int seconds = (int)UnityEngine.Mathf.Max(0, time - minutes * 60);
                _Target.Text = minutes.ToString("D2") + ":" + seconds.ToString("D2");
            }
        }
    }
}
