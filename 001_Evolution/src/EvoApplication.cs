/*
 * Holds application-wide static state: the current player character with a change event, a set of
 * named action channels through which handlers are registered and invoked with ActionData, the
 * shared language dictionary, and a level-left event. The static constructor creates the channel
 * set and obtains the dictionary before any member is used. LoadLanguage then picks a resource by
 * system language and feeds its bytes to that dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Evolution.Components.Character;
using Lanvovio;

namespace Evolution
{
    public static class EvoApplication
    {
        public class ActionChannelCollection
        {
            private Dictionary<String, ActionChannel> _Channels = new Dictionary<String, ActionChannel>();
            /// <summary>
            /// Reading a name never fails: an unknown name gets a new empty channel stored under
            /// it, so handlers can be added before anything invokes that channel.
            /// </summary>
            public ActionChannel this[String channel]
            {
                get
                {
                    ActionChannel result;
                    if (!_Channels.TryGetValue(channel, out result))
                        _Channels.Add(channel, result = new ActionChannel());
                    return result;
                }
            }

            internal void Invoke(String channel, ActionData data)
            {
                ActionChannel result;
                // Unlike the indexer, invoking never creates a channel; a name that has never been
                // read is silently skipped.
                if (_Channels.TryGetValue(channel, out result)) result.Invoke(data);
            }
        }

        public sealed class ActionChannel
        {
            #region fields
            private Action<ActionData> _Action;
            #endregion

            internal ActionChannel()
            {
            }

            #region methods
            internal void Invoke(ActionData data)
            {
                // Copying the delegate first means a concurrent Remove of the last handler cannot
                // null it between the check and the call.
                Action<ActionData> act = _Action;
                if (act != null) act(data);
            }

            public void Add(Action<ActionData> action)
            {
                _Action += action;
            }

            public void Remove(Action<ActionData> action)
            {
                _Action -= action;
            }

            /// <summary>
            /// Both operators change the given channel in place and return that same instance, so
            /// channel = channel + handler keeps the original object.
            /// </summary>
            public static ActionChannel operator+(ActionChannel channel, Action<ActionData> action)
            {
                channel._Action += action;
                return channel;
            }

            public static ActionChannel operator-(ActionChannel channel, Action<ActionData> action)
            {
                channel._Action -= action;
                return channel;
            }
            #endregion
        }

        #region Fields & Properties
        private static ICharacter _PlayerCharacter=null;
        public static ICharacter PlayerCharacter
        {
            get { return _PlayerCharacter; }
            // Subscribers receive the previous character, not the new one, and are notified even
            // when the same value is assigned again; the new one is read back through
            // PlayerCharacter.
            set
            {
                ICharacter old = _PlayerCharacter;
                _PlayerCharacter = value;
                if (_PlayerCharacterChanged != null)
                {
                    _PlayerCharacterChanged(old);
                }
            }
        }
        public static ActionChannelCollection ActionChannels { get; private set; }
        public static LanguageDictionary Language { get; private set; }
        #endregion

        #region Events
        private static Action<ICharacter> _PlayerCharacterChanged;
        public static event Action<ICharacter> PlayerCharacterChanged
        {
            add { _PlayerCharacterChanged += value; }
            remove { _PlayerCharacterChanged -= value; }
        }

        private static Action _LevelLeft;
        public static event Action LevelLeft
        {
            add { _LevelLeft += value; }
            remove { _LevelLeft -= value; }
        }
        #endregion

        static EvoApplication()
        {
            ActionChannels = new ActionChannelCollection();
            Language= LanguageDictionary.GetInstance();
        }

        public static void LoadLanguage(MemoryStream stream)
        {
            Language.LoadFromStream(stream);
        }

        public static void LoadLanguage(SystemLanguage language)
        {
            // English is the fallback for every system language without a case below.
            String lang = "Languages/en";

            switch (language)
            {
                case SystemLanguage.German: lang = "Languages/de"; break;
                case SystemLanguage.Spanish: lang = "Languages/es"; break;
                case SystemLanguage.Italian: lang = "Languages/it"; break;
                case SystemLanguage.French: lang = "Languages/fr"; break;
                case SystemLanguage.Japanese: lang = "Languages/jp"; break;
                case SystemLanguage.Turkish: lang = "Languages/tr"; break;
                case SystemLanguage.Russian: lang = "Languages/ru"; break;
                case SystemLanguage.Chinese: lang = "Languages/cn"; break;
                case SystemLanguage.Dutch: lang = "Languages/nl"; break;
                case SystemLanguage.Polish: lang = "Languages/pl"; break;
            }

            // The path names a TextAsset under a Resources folder; its raw bytes are wrapped in a
            // stream that is disposed once the dictionary has loaded them.
            using (MemoryStream stream=new MemoryStream((Resources.Load(lang) as TextAsset).bytes))
            {
                LoadLanguage(stream);
            }
        }

        public static void TriggerLevelLeft()
        {
            Action snapshot=_LevelLeft;
            if (snapshot != null) snapshot();
        }
    }
}
