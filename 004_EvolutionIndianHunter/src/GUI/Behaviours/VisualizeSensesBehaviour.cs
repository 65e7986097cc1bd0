/*
 * Controls whether the see, hear and smell sense visuals of all NPCs are displayed. The choice is
 * stored in PlayerPrefs under "OPTION_VisualizeSenses" whenever DoVisualizeSenses is assigned.
 * Three paths change it: a button click toggles it and notifies the "TUTORIAL" channel, a
 * "VisualizeSenses" action on the "MISC" channel sets it from the action state, and resetButton
 * reloads the saved value. Each path updates the button texture (NormalTexture when on,
 * SelectedTexture when off) and pushes the flag to every sense component currently in the scene.
 * Initialize must run before resetButton, because it assigns the target button.
 */
using Lanvovio.Mobile;
using Lanvovio.Mobile.UI.Converter;
using UnityEngine;
using Evolution.IndianHunter.GUI.Controls;
using Evolution.IndianHunter.Character.NPC;
using Evolution.IndianHunter;
using Lanvovio;

namespace Evolution.IndianHunter.GUI.Behaviours
{
    public class VisualizeSensesBehaviour : BehaviourGenericBase<IHButton>
    {
        /// <summary>
        /// The initial true is overwritten by resetButton during Initialize. With no saved value,
        /// the saved default of 0 turns it off.
        /// </summary>
        private bool _DoVisualizeSenses = true;

        private Texture _NormalTexture;

        private Texture _SelectedTexture;

        private IHButton _TargetButton;

        [XmlTypeConverter(typeof(TextureConverter))]
        public Texture SelectedTexture
        {
            get
            {
                return _SelectedTexture;
            }
            set
            {
                _SelectedTexture = value;
                if (_TargetButton != null)
                {
                    _TargetButton.Texture = _SelectedTexture;
                }
            }
        }

        [XmlTypeConverter(typeof(TextureConverter))]
        public Texture NormalTexture
        {
            get
            {
                return _NormalTexture;
            }
            set
            {
                _NormalTexture = value;
                if (_TargetButton != null)
                {
                    _TargetButton.Texture = _NormalTexture;
                }
            }
        }

        public bool DoVisualizeSenses
        {
            get
            {
                return _DoVisualizeSenses;
            }
            set
            {
                // Every assignment writes the preference, including resetButton writing back the
                // value it just read.
                PlayerPrefs.SetInt("OPTION_VisualizeSenses", value ? 1 : 0);
                _DoVisualizeSenses = value;
            }
        }

        

        public void resetButton()
        {
            // A missing key reads as 0, which means off.
            DoVisualizeSenses = (PlayerPrefs.GetInt("OPTION_VisualizeSenses", 0) == 1);
            _TargetButton.Texture = _DoVisualizeSenses ? NormalTexture : SelectedTexture;
            _VisualizeSenses();
        }

        protected override void Deinitialize(IHButton target)
        {
            target.Click -= HandleTargetClicked;
            // Removal mirrors the Add in Initialize. Both use the same method group, so the
            // handler matches.
            EvoApplication.ActionChannels["MISC"].Remove(HandleActionData);
        }

        protected override void Initialize(IHButton target)
        {
            // resetButton is called last because it needs _TargetButton already assigned.
            EvoApplication.ActionChannels["MISC"].Add(HandleActionData);
            target.Click += HandleTargetClicked;
            _TargetButton = target;
            resetButton();
        }

        private void _VisualizeSeeSense()
        {
            // Only active objects are found. Sense components that appear later keep their own
            // VisualizeSense until the next push.
            NPCSeeSense[] theSeeSenseComponents = UnityEngine.Object.FindObjectsOfType(typeof(NPCSeeSense)) as NPCSeeSense[];
            if (theSeeSenseComponents != null)
            {
                if (theSeeSenseComponents.Length > 0)
                {
                    foreach (NPCSeeSense seeSense in theSeeSenseComponents)
                    {
                        if (seeSense != null)
                        {
                            seeSense.VisualizeSense = DoVisualizeSenses;
                        }
                    }
                }
            }
        }

        private void _VisualizeHearSense()
        {
            NPCHearSense[] theHearSenseComponents = UnityEngine.Object.FindObjectsOfType(typeof(NPCHearSense)) as NPCHearSense[];
            if (theHearSenseComponents != null)
            {
                if (theHearSenseComponents.Length > 0)
                {
                    foreach (NPCHearSense hearSense in theHearSenseComponents)
                    {
                        if (hearSense != null)
                        {
                            hearSense.VisualizeSense = DoVisualizeSenses;
                        }
                    }
                }
            }
        }

        private void _VisualizeSmellSense()
        {
            NPCSmellSense[] theSmellSenseComponents = UnityEngine.Object.FindObjectsOfType(typeof(NPCSmellSense)) as NPCSmellSense[];
            if (theSmellSenseComponents != null)
            {
                if (theSmellSenseComponents.Length > 0)
                {
                    foreach (NPCSmellSense smellSense in theSmellSenseComponents)
                    {
                        if (smellSense != null)
                        {
                            smellSense.VisualizeSense = DoVisualizeSenses;
                        }
                    }
                }
            }
        }

        private void HandleActionData(ActionData data)
        {
            // Other action names on the "MISC" channel are ignored.
            if (data.Name == "VisualizeSenses")
            {
                Debug.Log("Activating Senses");
                // Any state other than On turns the display off.
                DoVisualizeSenses = (data.State == ActionState.On);

                if (_TargetButton != null)
                {
                    _TargetButton.Texture = _DoVisualizeSenses ? NormalTexture : SelectedTexture;
                }

                _VisualizeSenses();
            }
        }

        /// <summary>
        /// Public, so it can be called again to push the current flag to sense components that
        /// appear later.
        /// </summary>
        public void _VisualizeSenses()
        {
            _VisualizeSeeSense();
            _VisualizeHearSense();
            _VisualizeSmellSense();
        }

        private void HandleTargetClicked()
        {
            // The tutorial notification is sent on every click, before the toggle.
            new ActionData(this, "senses2", ActionState.On).Send("TUTORIAL");
            Debug.Log("Visualzie Sense Button Clicked");
            DoVisualizeSenses = !_DoVisualizeSenses;

            if (_TargetButton != null)
            {
                _TargetButton.Texture = _DoVisualizeSenses ? NormalTexture : SelectedTexture;
            }
            _VisualizeSenses();
        }
    }
}
