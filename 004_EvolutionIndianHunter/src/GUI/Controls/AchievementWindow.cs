/*
 * Shows a banner for one achievement. The constructor builds the background, the achievement
 * picture, the localised title and an optional reward line, then starts a coroutine that slides
 * the banner down from above the screen, holds it, fades it out and hides it. All assets and text
 * keys come from the achievement ID, so the window needs no further setup after construction.
 */
using System;
using System.Collections;

using UnityEngine;

using Lanvovio;
using Lanvovio.Mobile;
using Evolution.IndianHunter.GUI.Behaviours;

using Lanvovio.Mobile.UI;


namespace Evolution.IndianHunter.GUI.Controls
{
    /// <summary>
    /// Custom class to display an achievement. Will be animated into view, displayed and then faded.
    /// </summary>
    public class AchievementWindow : IHButton
    {
		private string achievementID;
		
		Image image;
		Image rewardIcon;
		
		IHTextBlock title;
		IHTextBlock desc;
		IHTextBlock reward;
		IHTextBlock rewardtitle;
		
		private GameObject tweenObject;
		
        public AchievementWindow ( string achievementID) : base( "ctrl_" + achievementID )
        {
            this.Size = new Vector2(600, 221);
			// Size is set first so Width is already 600. On a 1024-pixel-wide screen x = 512 - 300
			// = 212, and y = -221 places the banner just above the top edge.
			this.Position = new Vector2(Screen.width/2 - Width/2, -221f);
            this.Texture = Resources.Load("UI/AchievementBg") as Texture;
			
			this.image = new Image();
			this.image.Texture = Resources.Load("Achievements/" + achievementID) as Texture;
			this.image.Size = new Vector2(180, 180);
			this.image.Position = new Vector2(43, 24);
			
			this.title = new IHTextBlock();
			// For ID "hunter" the key is IH_ACHIEVEMENTS_HUNTER_TITLE; the reward key follows the
			// same pattern.
			this.title.TextKey = "IH_ACHIEVEMENTS_" + achievementID.ToUpper() + "_TITLE";
			this.title.Position = new Vector2(296, 76);
			this.title.Style = IHData.Instance.RegularText_22;
			this.title.Size = new Vector2(200, 80);
			
			this.reward = new IHTextBlock();
			this.reward.TextKey= "IH_ACHIEVEMENTS_" + achievementID.ToUpper() + "_REWARD";
			this.reward.Position = new Vector2(296, 135);
			this.reward.Style = IHData.Instance.RegularText_18;
			this.reward.Size = new Vector2(200, 150);
			
			this.rewardIcon = new Image();
			this.rewardIcon.Texture = Resources.Load("UI/achievement_clotheicon") as Texture;
			this.rewardIcon.Size = new Vector2(66, 66);
			this.rewardIcon.Position = new Vector2(230, 119);
			
			// A reward text of at most one character counts as no reward, so the reward line and
			// its icon stay hidden.
			if(this.reward.Text.Length <= 1)
			{
				this.rewardIcon.Visible = false;
				this.reward.Visible = false;
			}
			
			this.AddChild(this.reward);
			this.AddChild(this.rewardIcon);
			this.AddChild(this.image);
			this.AddChild(this.title);
			TouchManager.Instance.StartCoroutine(Animate());
			this.achievementID = achievementID;
			
		}
		
		private void ButtonClicked()
		{
			
		}
		private IEnumerator Animate()
		{
			yield return new WaitForSeconds(0.4f);
			
			// The banner moves 5 pixels every 0.01 s. Starting from -221 it takes 46 steps and
			// stops at y = 9, the first value not below 7.
			while(this.Position.y < 7)
			{
				this.Position = new Vector2(this.Position.x, this.Position.y + 5);
				
				this.title.Position = this.title.Position;
				this.image.Position = this.image.Position;
				this.reward.Position = this.reward.Position;
				this.rewardIcon.Position = this.rewardIcon.Position;
				yield return new WaitForSeconds(0.01f);
			}
			
			yield return new WaitForSeconds(3f);
			
			// The fade lowers alpha by 0.1 every 0.06 s; the text colours are held by the styles,
			// so their alpha is lowered alongside the control and its images.
			while(this.Alpha > 0)
			{
				this.Alpha -= 0.1f;
				this.title.Style.normal.textColor = new Color(this.title.Style.normal.textColor.r, this.title.Style.normal.textColor.g, this.title.Style.normal.textColor.b, this.title.Style.normal.textColor.a - 0.1f);
				this.image.Alpha -= 0.1f;
				this.rewardIcon.Alpha -= 0.1f;
				this.reward.Style.normal.textColor = new Color(this.reward.Style.normal.textColor.r, this.reward.Style.normal.textColor.g, this.reward.Style.normal.textColor.b, this.reward.Style.normal.textColor.a - 0.1f);
				yield return new WaitForSeconds(0.06f);
			}
				this.Visible = false;
				// After hiding, the title and reward style colours are set back to full alpha,
				// which undoes the fade's changes to those styles.
				this.title.Style.normal.textColor = new Color(this.title.Style.normal.textColor.r, this.title.Style.normal.textColor.g, this.title.Style.normal.textColor.b, 1);
			this.reward.Style.normal.textColor = new Color(this.reward.Style.normal.textColor.r, this.reward.Style.normal.textColor.g, this.reward.Style.normal.textColor.b, 1);
		}
	}
}
