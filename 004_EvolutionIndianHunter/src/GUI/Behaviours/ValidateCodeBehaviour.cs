/*
 * Reads the text typed into the PromotionCode field when the attached button is clicked and runs
 * the action bound to that exact, case-sensitive code, reporting the result in the
 * validationOutput text block. Recognised codes unlock all levels, toggle the debug overlay's
 * active flag, switch fog off or on, or delete all saved PlayerPrefs. Any other text does nothing
 * and writes no message.
 */
using System;

using UnityEngine;

using Lanvovio;
using Lanvovio.Mobile;
using Lanvovio.Mobile.UI;

using Evolution.IndianHunter.GUI.Controls;

namespace Evolution.IndianHunter.GUI.Behaviours
{
	public class ValidateCodeBehaviour : BehaviourGenericBase<IHButton>
	{
		
		protected override void Deinitialize (IHButton target)
		{
			target.Click -= this.HandleTargetClicked;
		}

		protected override void Initialize (IHButton target)
		{
			target.Click += this.HandleTargetClicked;
		}
		
		/// <summary>
		/// The backing delegate is static, so subscribers are shared across every instance of this
		/// behaviour; remove skips the unsubscribe when nothing is subscribed.
		/// </summary>
		private static Action _shopItemPurchased;
		
		public static event Action ShopItemPurchased
		{
			add
			{
				_shopItemPurchased += value;
			}
			remove
			{
				if(_shopItemPurchased != null)
				_shopItemPurchased -= value;
			}
		}
		 
		
		private void HandleTargetClicked ()
		{
			
			
			var  textField = UIContext.Instance["PromotionCode"] as TextField;
			
			// If the field is missing or is not a TextField, the click is ignored.
			if(textField != null)
			{
				var code = textField.Text;
				
				Validate( code );
			}
		}
		
		
		private void Validate(string codeToValidate)
		{
			
			if(codeToValidate == "sesamoeffnedich")
			{
				StateManager.FreeAllLevels();
				
				var output = 	Lanvovio.Mobile.UIContext.Instance.GetComponent<TextBlock>("validationOutput", true);
				
				output.Text = "Tritt ein!";
				
			}
			else if(codeToValidate == "ToggleDebug")
			{
				// Without an IHDebug instance the code is ignored and no message is shown.
				if(IHDebug.Instance != null)
				{
					if(!IHDebug.Instance.isActive)
					{
						IHDebug.Instance.isActive = true;
						
						var output = Lanvovio.Mobile.UIContext.Instance.GetComponent<TextBlock>("validationOutput", true);
			
						output.Text = "ON!";
					}
					else
					{
						IHDebug.Instance.isActive = false;
						
						var output = Lanvovio.Mobile.UIContext.Instance.GetComponent<TextBlock>("validationOutput", true);
			
						output.Text = "OFF!";
					}
					
				}
			}
			else if(codeToValidate == "SetLowQuality")
			{
				// The quality codes only switch scene fog through RenderSettings; nothing else
				// changes.
				RenderSettings.fog = false;
				
				var output = 	Lanvovio.Mobile.UIContext.Instance.GetComponent<TextBlock>("validationOutput", true);
				
				output.Text = "Set Low!";
				
			}
			else if(codeToValidate == "SetHighQuality")
			{
				RenderSettings.fog = true;
				
				var output = 	Lanvovio.Mobile.UIContext.Instance.GetComponent<TextBlock>("validationOutput", true);
				
				output.Text = "Set High!";
				
			}
			else if(codeToValidate == "Reset")
			{
				PlayerPrefs.DeleteAll();
				
				var output = 	Lanvovio.Mobile.UIContext.Instance.GetComponent<TextBlock>("validationOutput", true);
				
				output.Text = "Deleted";
				
			}
			else if(codeToValidate == "ToggleDevConsole")
			{
			}
		}
	}
}
