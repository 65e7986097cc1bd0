/*
 * Lexicon text behaviour that sets its text block's localisation key when a "LEXICON" action's
 * Name matches its Level. At Level 1 it builds "IH_LEXICON_<TAG>_<Name>" from the upper-cased Tag.
 * At other levels it maps the Tag through InfoToLexiconMapper.LEXICONTOINFOBOXMAP to a key prefix.
 * Four prefixes (senses, hit zones, wind, spirit animal) use "<prefix>_TITLE" for HEAD and plain
 * keys otherwise. For all other prefixes one localised entry is split: HEAD keeps its first line
 * and the other names keep the rest. The split reads _Target.Text right after TextKey is set, so
 * it relies on the control resolving the text from the key straight away.
 */
using Evolution.IndianHunter.GUI.Controls;
using Evolution.IndianHunter.Misc;
using Lanvovio.Mobile;
using Lanvovio.Mobile.UI;
using Lanvovio.Mobile.UI.Converter;
using System;
using UnityEngine;

namespace Evolution.IndianHunter.GUI.Behaviours
{
    internal class LexiconTextBlockBehaviour : BehaviourGenericBase<IHTextBlock>
    {
        #region Property Backers

        private UIState _State;

        private IHTextBlock _Target;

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

        protected override void Deinitialize(IHTextBlock target)
        {
            _Target = null;

            EvoApplication.ActionChannels["LEXICON"].Remove(HandleLexiconAction);
        }

        protected override void Initialize(IHTextBlock target)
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
            if (this.Level == 1)
            {
                // Example: Tag "birds" and Name "EAGLE" give the key "IH_LEXICON_BIRDS_EAGLE".
                _Prefix = lexiconData.Tag.ToString().ToUpper() + "_";
                Debug.Log("key: IH_LEXICON_" + _Prefix + this.Name);
                _Target.TextKey = "IH_LEXICON_ANIMALS";
                _Target.Text = "";
                _Target.TextKey = "IH_LEXICON_" + _Prefix + this.Name;
            }
            else
            {
                // The mapped value is written straight into _Prefix, replacing the value left by
                // any earlier action.
                InfoToLexiconMapper.LEXICONTOINFOBOXMAP.TryGetValue(lexiconData.Tag.ToString(), out _Prefix);

                // Key and text are cleared first, so text from an earlier entry does not remain.
                _Target.TextKey = "";
                _Target.Text = "";
                if (Name == "HEAD" && (_Prefix == "IH_LEXICON_SENSES" || _Prefix == "IH_LEXICON_HITZONES" || _Prefix == "IH_LEXICON_WIND" || _Prefix == "IH_LEXICON_SPIRIT_ANIMAL"))
                {
                    // Example: prefix "IH_LEXICON_WIND" gives "IH_LEXICON_WIND_TITLE".
                    _Target.TextKey = _Prefix + "_TITLE";
                }
                else
                    if (Name == "HEAD")
                    {
                        _Target.TextKey = _Prefix +"_1";
                        _Target.TextKey = _Prefix + "_" +  Name;
                        // Only the first line is kept: "Wolf\nGrey hunter" becomes "Wolf".
                        string text = _Target.Text;
                        if (text != null && text != "")
                        {

                            text = text.Trim();
                            int index = text.IndexOf("\n");
                            if (index >= 0)
                                text = text.Substring(0, index);
                            text.Trim();
                            _Target.Text = text;
                        }
                    }
                else if (_Prefix == "IH_LEXICON_SENSES" || _Prefix == "IH_LEXICON_HITZONES" || _Prefix == "IH_LEXICON_WIND" || _Prefix == "IH_LEXICON_SPIRIT_ANIMAL")
                {
                    // These four prefixes have a separate key per part, so their text is shown
                    // unchanged.
                    _Target.TextKey = _Prefix + "_" + Name;
                }
                else
                {
                    _Target.TextKey = _Prefix + "_" + Name;
                    string text = _Target.Text;
                    if (text != null && text != "")
                    {

                        text = text.Trim();
                        int index = text.IndexOf("\n");
                        if (index >= 0)
                            text = text.Substring(index);
                        _Target.Text = text;
                    }
                }
            }
            }
        }

        #endregion Private Methods


        #region Other

        private static TextureConverter _Converter = new TextureConverter();

        #endregion Other
    }
}
