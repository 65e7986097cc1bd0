using Lanvovio.Mobile;
using Lanvovio.Mobile.UI;

using Evolution.IndianHunter;
using Evolution.IndianHunter.GUI.Controls;

namespace Evolution.IndianHunter.GUI.Behaviours
{
    /// <summary>
    /// Changes the Volumes of Music and Effects by dragging the Slider. The Target is the slider! (not handle!)
    /// </summary>
    public class ChangeVolumeBehaviour : BehaviourGenericBase<Slider>
    {
        private VolumeTarget _Target;

        public VolumeTarget Target
        {
            get { return _Target; }
            set
            {
                _Target = value;
                // The layout sets the target after the behaviour is attached: the slider takes
                // this target's volume.
                if (HasParent) { Deinitialize((Slider)Parent); Initialize((Slider)Parent); }
            }
        }

        protected override void Deinitialize(Slider target)
        {
            // This must unsubscribe the same handler that Initialize added, so no slider keeps
            // writing after teardown.
            target.ValueChanged -= HandleValueChanged;
        }

        protected override void Initialize(Slider target)
        {
            //set to current value
            switch (Target)
            {
                case VolumeTarget.Music:
                    target.Value = StateManager.MusicVolume;
                    break;

                case VolumeTarget.Effects:
                    target.Value = StateManager.EffectsVolume;
                    break;
            }

            target.ValueChanged += HandleValueChanged;
        }

        private void HandleValueChanged(Slider sender, float value, float oldValue)
        {
            // Any Target other than Music or Effects leaves the volumes unchanged.
            switch (Target)
            {
                case VolumeTarget.Music:
                    StateManager.MusicVolume = value;
                    break;

                case VolumeTarget.Effects:
                    StateManager.EffectsVolume = value;
                    break;

            }
        }
    }
}
