/*
 * Holds string constants naming the channels visible in the game. Each of the sixteen values is
 * spelled exactly like its constant's name, so a channel can be passed around and compared as
 * plain text.
 */
namespace Evolution
{
    /// <summary>
    /// Static class of constants containing a list
    /// of all the channel names visible in game
    /// </summary>
    public static class ActionChannels {
		public const string DEFAULT 			= "DEFAULT";
		public const string DEBUG 				= "DEBUG";
		public const string PLAYER 				= "PLAYER";
		public const string QUESTS 				= "QUESTS";
		public const string TRIGGERS 			= "TRIGGERS";
		public const string PARTICLES 			= "PARTICLES";
		public const string MISC 				= "MISC";
		public const string TIMER 				= "TIMER";
		public const string NOISE 				= "NOISE";
		/// <summary>
		/// Being const, these strings are copied into calling assemblies at compile time, so
		/// changing a value only takes effect in code that is rebuilt.
		/// </summary>
		public const string TRIGGERCOMPONENTS   = "TRIGGERCOMPONENTS";
		public const string GAMEOBJECTS 		= "GAMEOBJECTS";
		public const string PAUSE				= "PAUSE";
		public const string GUIINVISIBLE		= "GUIINVISIBLE";
		public const string TUTORIAL			= "TUTORIAL";
		public const string CAMERA				= "CAMERA";
		public const string LEXICON				= "LEXICON";
	}
}
