/*
 * Lexicon button behaviour that sends a "LEXICON" action when its button is clicked, then makes
 * State the active UI. It also listens on the same channel. When an action's Name equals its own
 * Level, it takes the action's Tag as a folder and loads "UI/lexikon/<tag>/button-<name>" as the
 * button texture, hiding the button when the lookup yields null. Initialize must run before any
 * action arrives, because the handler writes through _Target. Deinitialize detaches both the click
 * handler and the channel handler.
 */
using Evolution.IndianHunter.GUI.Controls;
using Lanvovio.Mobile;
using Lanvovio.Mobile.UI;
using Lanvovio.Mobile.UI.Converter;
using UnityEngine;

namespace Evolution.IndianHunter.GUI.Behaviours
{
    internal class LexiconButtonBehaviour : BehaviourGenericBase<IHButton>
    {
        #region Property Backers                
        private UIState _State;

        private IHButton _Target;

        private string _Name;
        private string _ButtonName;
        private bool _ShowBorder;
        private int _Level;

        #endregion Property Backers


        #region Properties

        [XmlTypeConverter(typeof(UIStateConverter))]
        public UIState State
        {
            get
            {
                return _State;
            }
            set
            {
                _State = value;
            }
        }

        public int Level

        {
            get { return _Level; }
            set { _Level = value; }
        }
        
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
                // The texture file name is rebuilt whenever Name is set, e.g. Name "wolf" gives
                // "button-wolf", so the texture path always follows the current Name.
                _ButtonName = "button-" + _Name;
            }
        }

        public bool ShowBorder
        {
            get
            {
                return _ShowBorder;
            }
            set
            {
                _ShowBorder = value;
            }
        }

        #endregion Properties

        /// <summary>
        /// Stays empty until a matching action arrives, so a click before that sends the bare Name.
        /// </summary>
        private string _Prefix = "";

        #region Protected Methods

        protected override void Deinitialize(IHButton target)
        {
            target.Click -= HandleTargetClicked;
            _Target = null;

            // Removing the method group works because delegates made from the same instance method
            // compare equal, so this undoes the Add in Initialize.
            EvoApplication.ActionChannels["LEXICON"].Remove(HandleLexiconAction);
        }

        protected override void Initialize(IHButton target)
        {
            target.Click += HandleTargetClicked;
            _Target = target;

            EvoApplication.ActionChannels["LEXICON"].Add(HandleLexiconAction);
        }

        #endregion Protected Methods

        #region Private Methods

        private void HandleTargetClicked()
        {
            // Sends the next level as a string, so clicking a Level 0 button sends "1", together
            // with the current folder prefix and name, e.g. "animals/wolf".
            new ActionData(this, (Level + 1).ToString(), ActionState.Started, _Prefix + _Name).Send("LEXICON");
            StateManager.ActiveUI = State;
        }
        
        private void HandleLexiconAction(ActionData lexiconData)
        {
            if (lexiconData.Name == this.Level.ToString())
            {
                // Tag is cast directly, so a non-string Tag throws InvalidCastException; Tag
                // "animals" with Name "wolf" loads "UI/lexikon/animals/button-wolf".
                _Prefix = (string)lexiconData.Tag + "/";
                Texture tex = (Texture)_Converter.ConvertTo("UI/lexikon/" + _Prefix + _ButtonName, null);
                if (tex == null)
                {
                    this._Target.Visible = false;
                }
                else
                {
                    this._Target.Visible = true;
                    _Target.Texture = tex;
                    // Only LexiconButton controls carry a border, which gets the one shared
                    // "UI/lexikon/buttonborder" texture.
                    if (_Target is LexiconButton)
                    {
                        Texture tex2 = (Texture)_Converter.ConvertTo("UI/lexikon/buttonborder", null);
                        ((LexiconButton)(_Target))._Border.Visible = true;
                        ((LexiconButton)(_Target))._Border.Texture = tex2; 
                    }
                }
            }
        }
        #endregion Private Methods


        #region Other
        /// <summary>
        /// Static, so one converter serves every instance.
        /// </summary>
        private static TextureConverter _Converter = new TextureConverter();
        
        #endregion Other

    }
}
