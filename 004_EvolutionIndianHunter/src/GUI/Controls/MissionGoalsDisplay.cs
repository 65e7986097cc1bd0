/*
 * Shows up to two goal lines for the player's current-level quest, each on its own translucent
 * panel, the second stacked under the first. It listens on the QUESTS action channel, and the
 * first message lays out the children from this control's Size and Style as they are set at that
 * moment. When a matching quest becomes Active, its goal text keys come from the language table
 * under the quest name plus _GOAL. In the first line, a [..] placeholder can be replaced by a
 * displayed condition's text. UpdateQuestData redoes this for the last matching quest, and level
 * loading clears both lines.
 */
using System;
using System.Collections.Generic;
using Lanvovio.Mobile;
using Lanvovio.Mobile.UI;
using Lanvovio.Mobile.UI.Converter;
using UnityEngine;
using Evolution.Components;
using Evolution.Quests;
using Evolution.IndianHunter.Character.Player;
using Evolution.IndianHunter.Quests.Conditions;
using Evolution.Components.Character.Quests;

namespace Evolution.IndianHunter.GUI.Controls
{
    class MissionGoalsDisplay : Control
    {
        private IHTextBlock textBlock;
        private Image panel;
        /// <summary>
        /// Last quest that passed the filter in HandleQuestData, whatever its state;
        /// UpdateQuestData rebuilds the lines from it.
        /// </summary>
        private Quest actQuest;
        private IHTextBlock textBlock2;
        private Image panel2;

        /// <summary>
        /// Whether the control was visible when a GUI_VISIBLE_CHANGED Enter hid it.
        /// </summary>
        private bool _WasVisible = false;
        /// <summary>
        /// Layout runs once, on the first quest message, so Size and Style must be set before then;
        /// later changes to them are not applied to the children.
        /// </summary>
        private bool _Initialized = false;

        public MissionGoalsDisplay()
            : base("IH_MissionGoalsDisplay")
        {
            textBlock = new IHTextBlock();
            panel = new Image();
            panel.AddChild(textBlock);

            textBlock2 = new IHTextBlock();
            panel2 = new Image();
            panel2.AddChild(textBlock2);

            this.AddChild(panel);
            this.AddChild(panel2);
            // Both subscriptions are removed again in Dispose with the same handlers.
            EvoApplication.ActionChannels["QUESTS"].Add(HandleQuestData);
            StateManager.LevelLoading += onLevelLoading;
        }

        public override void Dispose()
        {
            StateManager.LevelLoading -= onLevelLoading;
            EvoApplication.ActionChannels["QUESTS"].Remove(HandleQuestData);
            base.Dispose();
        }        

        private void onLevelLoading(Level level)
        {
            Debug.Log("missiongoals level loading");
            textBlock.TextKey = null;
            panel.Visible = false;
            textBlock2.TextKey = null;
            panel2.Visible = false;
            // Only the panels are hidden. The control itself is made visible and actQuest is kept,
            // so UpdateQuestData can still refill the lines.
            this.Visible = true;
        }

        private void Init() {
            _Initialized = true;
            textBlock.Style = _Style;
            // The text is inset inside its panel: with a Size of 300 by 60 it gets 270 by 50 at
            // offset 20, 8.
            textBlock.Size = new Vector2(this.Size.x - 30, this.Size.y - 10);
            textBlock.Position = new Vector2(20, 8);
            textBlock.HAlign = HorizontalAlignment.Center;
            textBlock.VAlign = VerticalAlignment.Top;
            panel.Texture = (Texture)Resources.Load("UI/missiongoal_backround");
            panel.Size = this.Size;
            panel.TextureScaleMode = ScaleMode.StretchToFill;
            panel.Alpha = 0.3f;

            textBlock2.Style = _Style;
            textBlock2.Size = new Vector2(this.Size.x - 30, this.Size.y - 10);
            textBlock2.Position = new Vector2(20, 8);
            textBlock2.HAlign = HorizontalAlignment.Center;
            textBlock2.VAlign = VerticalAlignment.Top;
            panel2.Texture = (Texture)Resources.Load("UI/missiongoal_backround");
            panel2.Size = this.Size;
            panel2.TextureScaleMode = ScaleMode.StretchToFill;
            // The second panel sits 10 pixels below the first; with a panel height of 60 it starts
            // at y 70.
            panel2.Position = new Vector2(0, panel.Size.y+10);//set under
            panel2.Alpha = 0.3f;
        }

        [XmlTypeConverter(typeof(StyleConverter))]
        public virtual GUIStyle Style
        {
            get
            {
                return _Style;
            }
            set
            {
                _Style = value;
            }
        }
        /// <summary>
        /// Backing field for Style; Init copies it into both text blocks.
        /// </summary>
        GUIStyle _Style;

        public void UpdateQuestData()
        {
            // Without a recorded quest nothing changes.
            if (actQuest != null)
            {
                string[] pKeys = EvoApplication.Language.GetKeys(actQuest.Info.Name + "_GOAL");
                Debug.Log("missiongoals quest data: " + pKeys);
                if (pKeys.Length > 0)
                {
                    textBlock.TextKey = null;
                    textBlock.TextKey = pKeys[0];
                    // A key that yields no text clears the line and hides its panel, just as
                    // having no key does.
                    if (textBlock.Text != null)
                    {
                        textBlock.Text = this.ParseTextAndSetVariable(textBlock.Text, actQuest);
                        panel.Visible = true;
                    }
                    else
                    {
                        textBlock.TextKey = null;
                        panel.Visible = false;
                    }
                }
                else
                {
                    textBlock.TextKey = null;
                    panel.Visible = false;
                }

                // The second line is shown as written; only the first goes through
                // ParseTextAndSetVariable.
                if (pKeys.Length > 1)
                {
                    textBlock2.TextKey = pKeys[1];
                    if (textBlock2.Text != null)
                    {
                        panel2.Visible = true;
                    }
                    else
                    {
                        textBlock2.TextKey = null;
                        panel2.Visible = false;
                    }
                }
                else
                {
                    textBlock2.TextKey = null;
                    panel2.Visible = false;
                }
            }
        }

        private void HandleQuestData(ActionData data)
        {
            if (!_Initialized)
            {
                Init();
            }
            // Quest names must start with IH_ plus the upper-case level id, for example IH_LEVEL1,
            // to count as the current level's quests. The level is read only for a player's quest.
            if (data.Sender is Quest
                && ((Quest)data.Sender).Manager.Character is PlayerCharacter
                && !((Quest)data.Sender).Info.InvisibleToPlayer
                && data.Tag is QuestState
                && data.Name == "STATE_CHANGE"
                && ((Quest)data.Sender).Info.Name.StartsWith("IH_"+StateManager.LevelStates.Level.LevelID.ToString().ToUpper()))
            {
                Quest pQuest = (Quest)data.Sender;
                // The last matching quest of any state becomes actQuest, but the goal text is only
                // refreshed for the Active state.
                actQuest = pQuest;
                QuestState pState = (QuestState)data.Tag;

                // Only Active refreshes the lines; other states just record actQuest and leave the
                // text as it is.
                switch (pState)
                {
                    case QuestState.Active:
                        // Same lookup and visibility rules as UpdateQuestData, applied to the
                        // quest that just changed.
                        string[] pKeys = EvoApplication.Language.GetKeys(pQuest.Info.Name + "_GOAL");
                        if (pKeys.Length > 0)
                        {
                            textBlock.TextKey = pKeys[0];
                            if (textBlock.Text != null)
                            {
                                textBlock.Text = this.ParseTextAndSetVariable(textBlock.Text, pQuest);
                                panel.Visible = true;
                            }
                            else
                            {
                                textBlock.TextKey = null;
                                panel.Visible = false;
                            }
                        }
                        else
                        {
                            textBlock.TextKey = null;
                            panel.Visible = false;
                        }

                        if (pKeys.Length > 1)
                        {
                            textBlock2.TextKey = pKeys[1];
                            if (textBlock2.Text != null)
                            {
                                panel2.Visible = true;
                            }
                            else
                            {
                                textBlock2.TextKey = null;
                                panel2.Visible = false;
                            }
                        }
                        else
                        {
                            textBlock2.TextKey = null;
                            panel2.Visible = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Replaces the first bracketed [..] span with the first displayed condition's text. Text
        /// with no '[', or a quest without such a condition, returns the text unchanged.
        /// </summary>
        private string ParseTextAndSetVariable(string p, Quest q)
        {
            foreach (ConditionInfo info in q.Info.Conditions)
            {
                // Because '[' is checked inside the loop, text without it is returned unchanged
                // whatever the conditions are.
                if (info is DisplayedConditionInfo && p.IndexOf('[') >= 0)
                {
                    Debug.Log("Parsing String p: " + p);
                    Debug.Log(" DisplayCondition found" + ((DisplayedConditionInfo)info).StringToDisplay);
                    // For "Find [n] feathers" and a condition text of "2/5", this yields "Find 2/5
                    // feathers".
                    string substring = p.Substring(0, p.IndexOf('['));
                    string substring2 = p.Substring( (p.IndexOf(']') +1) );
                    return substring + ((DisplayedConditionInfo)info).StringToDisplay + substring2;
                }
            }
            return p;
        }

        /// <summary>
        /// Restores visibility on Exit only if the control was visible when Enter hid it.
        /// </summary>
        private void HandleGUIInvisibleAction(ActionData data)
        {
            if (data.Name == "GUI_VISIBLE_CHANGED")
            {
                // Enter records the visibility and hides the control. An Enter that finds the
                // control already hidden sets the flag false, so the matching Exit leaves it
                // hidden.
                if (data.State == ActionState.Enter)
                {
                    if (this.Visible)
                    {
                        _WasVisible = this.Visible;
                        this.Visible = false;
                    }
                    else
                        _WasVisible = false;
                }
                else if (data.State == ActionState.Exit)
                {
                    if(_WasVisible){
                        this.Visible = true;
                    }
                }
                else
                {
                    // Any other state is only logged.
                    Debug.Log("unexpected state for invisible gui");
                }
            }
        }
    }
}
