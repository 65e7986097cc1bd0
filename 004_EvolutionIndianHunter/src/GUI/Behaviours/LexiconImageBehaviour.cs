/*
 * Lexicon image behaviour that listens on the "LEXICON" channel. When an action's Name equals its
 * Level, it replaces the image with "UI/lexikon/<tag>/<Name>" and hides the image if nothing
 * loads. Initialize stores the target and subscribes; Deinitialize clears the target and
 * unsubscribes.
 */
using Evolution.IndianHunter.GUI.Controls;
using Lanvovio.Mobile;
using Lanvovio.Mobile.UI;
using Lanvovio.Mobile.UI.Converter;
using System.Collections.Generic;
using UnityEngine;

namespace Evolution.IndianHunter.GUI.Behaviours
{
    internal class LexiconImageBehaviour : BehaviourGenericBase<Image>
    {
        #region Property Backers
        
        private UIState _State;
        
        private Image _Target;

        private int _Level;
        private string _Name;

        #endregion Property Backers

        #region Properties

        public int Level
        
        {
            get { return _Level; }
            set { _Level = value; }
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        #endregion Properties

        private string _Prefix = "";

        #region Protected Methods

        protected override void Deinitialize(Image target)
        {
            Debug.Log("Deinitialising");
            _Target = null;

            EvoApplication.ActionChannels["LEXICON"].Remove(HandleLexiconAction);
        }

        protected override void Initialize(Image target)
        {
            _Target = target;
            
            EvoApplication.ActionChannels["LEXICON"].Add(HandleLexiconAction);
        }
        #endregion Protected Methods

        #region Private Methods

        private void HandleLexiconAction(ActionData lexiconData)
        {
            if (lexiconData.Name == this.Level.ToString())
            {
                // The old texture reference is dropped first so that Resources.UnloadUnusedAssets
                // can treat the previous image as unused and free it before the next one is
                // loaded.
                _Target.Texture = null;
                Resources.UnloadUnusedAssets();

                _Prefix = (string)lexiconData.Tag + "/";
                // Unlike the button, Name is used directly, with no "button-" prefix: Tag
                // "animals" and Name "wolf" load "UI/lexikon/animals/wolf".
                Texture tex = (Texture)_Converter.ConvertTo("UI/lexikon/" + _Prefix + Name, null);
                if (tex == null)
                {
                    this._Target.Visible = false;
                }
                else
                {
                    this._Target.Visible = true;
                    _Target.Texture = tex;
                }
            }
        }


        #endregion Private Methods
        

        #region Other
        
        private static TextureConverter _Converter = new TextureConverter();
        
        #endregion Other
    }
}
