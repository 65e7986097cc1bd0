/*
 * Lists the screens and menus of the interface; values are implicit and follow declaration order,
 * so inserting a member renumbers every later one, and Undefined, being first, is the default.
 */
using UnityEngine;

namespace Evolution.IndianHunter.GUI
{
	public enum UIState
	{
		Undefined,
		
		MainMenu,
		
		LevelMenu,
		LevelMenu2,
		LevelMenu3,
		
		OptionMenu,
		
		NAPreview,
		
		IngameHUD,
		Highscores,
		
		Credits,

		ShopMenu,
		ShopMenu2,

		SplashScreen,

		DemoEndScreen,
		CodeValidation,
		GameOverScreen,

		Lexicon,
		Lexicon_Submenu,
		Lexicon_Detailview,

		Credits_Team,
		Credits_Sponsors,
		Credits_Support,
		Credits_Awards,

		ChallengeMenu,
		ModeSelectionMenu,

		LoginMenu,
		RegistrationMenu,
		ChallengeHighscores,

		Ranking_Main,
		RankingSelectionMenu,

		SummaryButcher,
		SummaryTrapper
	}


}
