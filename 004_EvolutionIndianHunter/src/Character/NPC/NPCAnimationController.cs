using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Evolution.IndianHunter.Character.NPC
{
[AddComponentMenu("")]
public class NPCAnimationController : MonoBehaviour 
{
	private CharacterBase _Character;
	private AnimationState _SpearLeanforward = null;

	private List<string> _TheIdleClipNames = null;
	private bool _IdleClipNamesCollected = false;

    /// <summary>
    /// Set to true in the constructor, so idle clips start at a random point unless turned off.
    /// </summary>
    public bool UseRandomIdleClipPosition { get; set; }

    /// <summary>
    /// Set this on false when the npc should no go into idle.
    /// </summary>
    public bool AllowAutomaticIdleAnimations = true;

    public NPCAnimationController()
    {
        this.UseRandomIdleClipPosition = true;
    }

    private void Awake()
	{
		_Character = GetComponent<NpcCharacter>();
		
		_Character.MovementStateChanged += this.HandleMovementStateChanged;
		_Character.StateChanged += this.HandleStateChanged;
	}

	private void Update()
	{
		_CollectIdleClipNames();
	}

	/// <summary>
	/// Idle clips are found by the "Idle" name prefix, and only once; clips added later are not
	/// picked up.
	/// </summary>
	private void _CollectIdleClipNames()
	{
		if(!_IdleClipNamesCollected && animation != null)
		{
			_IdleClipNamesCollected = true;

			_TheIdleClipNames = new List<string>();
			foreach(AnimationState clip in animation)
			{
				string name = clip.name;
				if(name.Length > 0 && name.StartsWith("Idle"))
				{
					_TheIdleClipNames.Add(name);
				}
			}
		}
	}

	/// <summary>
	/// Returns an empty string when no idle clips exist, and callers then cross-fade to that empty
	/// name.
	/// </summary>
	private string _GetRandomIdleAnimationName()
	{
		string theName = "";
		if(_TheIdleClipNames == null)
		{
			_CollectIdleClipNames();
		}

		if(_TheIdleClipNames != null && _TheIdleClipNames.Count > 0)
		{
			int randomIndex = UnityEngine.Random.Range(0, _TheIdleClipNames.Count);
			theName = _TheIdleClipNames.ElementAt(randomIndex);
		}
		return theName;
	}
	
    /// <summary>
    /// Every new movement state forwards it to here where the animations will be applied.
    /// </summary>
    private void HandleMovementStateChanged(CharacterBase character, MovementState state)
    {
        if(MiscLibrary.PlayerIsNormalOrIsRiding(character.State))
		{
            if (state == MovementState.Idle)
            {
                if (AllowAutomaticIdleAnimations)
                {
                    this.PlayAnimation("", true);
                }
            }
            else if (state == MovementState.Unknown)
            {
                // Do nothing, as the animations will get blocked.
            }
            else
            {
                this.PlayAnimation(state.ToString(), false);
            }
		}
    }

    /// <summary>
    /// Every new character state is forwarded to here where the animations will be applied.
    /// </summary>
    private void HandleStateChanged(CharacterBase character, CharacterState state)
    {
        // Combat first plays SpearIntro, then starts SpearAim 0.3 s before the intro ends so the
        // two overlap during the 0.2 s blend.
        if (state == CharacterState.Combat)
        {
			//secondary weapon, preparing for combat
			animation.CrossFade("SpearIntro", 0.3f); // play aiming weapon animation

			var animName = "SpearAim";
			float waitTime = animation["SpearIntro"].length - 0.3f;
			float blendTime = 0.2f;
			// SpearAim is skipped if the character has left Combat while the intro played.
			Func<bool> condition = () => character.State == CharacterState.Combat;
			System.Action completeAction = () => 
			{
				if(_SpearLeanforward != null)
				{
					_SpearLeanforward.enabled = true;
				}
			};

			StartCoroutine(StartAnimation(animName, waitTime, blendTime, condition, completeAction));
		}
		else if(MiscLibrary.PlayerIsNormalOrIsRiding(state))
		{
			// switch back to idle
			animation.CrossFade("IdleA", UnityEngine.Random.Range(0.2f, 0.4f));

			if(_SpearLeanforward != null)
			{
				_SpearLeanforward.enabled = false;
			}
		}
		else if (state == CharacterState.CombatShoot)
        {
			//primary weapon
			animation.CrossFade("ringthrow", 0.1f, PlayMode.StopSameLayer);			//play ringthrow animation
			animation["ringthrow"].wrapMode = WrapMode.ClampForever;	//freeze animation afterwards
        }
        else if (state == CharacterState.Dead)
        {
            //freeze character on the spot
            animation["Die"].wrapMode = WrapMode.ClampForever;
            animation.CrossFade("Die", 0.1f, PlayMode.StopAll);

			//paralyse npc, disable 
            gameObject.GetComponent<CharacterController>().enabled = false;
            gameObject.GetComponent<NpcCharacter>().enabled = false;
        }
        else if (state == CharacterState.Injured)
        {
            animation.CrossFade("Injured", UnityEngine.Random.Range(0.1f, 0.2f));
        }
    }

	public void PlayAnimation(string animationName, bool isIdle)
	{
		// play either a random idle state or a specific animation e.g. when running
		if(isIdle && gameObject.GetComponent<NpcCharacter>().AllowAutomaticIdleAnimation)
		{
			string randomAnimationName = _GetRandomIdleAnimationName();
			if(this.UseRandomIdleClipPosition)
			{
				// Starting at a random time keeps several bison from idling in step.
				AnimationState idleClip = animation[randomAnimationName];
				idleClip.time = UnityEngine.Random.Range(0.0f, idleClip.length);
			}
			animation.CrossFade(randomAnimationName, 0.2f);
		}
		else if(animationName != "")
		{
			animation.CrossFade(animationName, UnityEngine.Random.Range(0.1f, 0.2f));
		}
        else if (animationName == "" && isIdle == true && gameObject.GetComponent<NpcCharacter>().AllowAutomaticIdleAnimation == false)
        {
            // Shouldn't happen, because then the animations for that NPC get blocked. Looks like trigger OutOfAttentionRange in the Attentive component is doing that and than resets the MovementStat (HandleMovementStateChanged would set it to "").
            Debug.LogError("NPCAnimController:PlayAnimation >> " + this.gameObject.name + " eine RandomIdle soll gespielt werden, aber AllowAutomaticIdleAnimation ist false! In Attendive?");
        }
        else
		{
			Debug.LogError("NPCAnimController:PlayAnimation >> " + this.gameObject.name + " animationName ist leer und isIdle false! Welche Animation soll gespielt werden?");
		}
	}

	public IEnumerator StartAnimationWithCallBack(string animationName, float waitTime, float blendTime, Action completeAction = null)
	{
		yield return new WaitForSeconds(waitTime);
		animation.CrossFade(animationName, blendTime);
		yield return new WaitForSeconds(animation.GetClip(animationName).length);
		if(completeAction != null)
		{
			completeAction();
		}
	}
	public IEnumerator StartRandomIdleAnimationWithCallBack(float waitTime, float blendTime, Action completeAction = null)
	{
		yield return new WaitForSeconds(waitTime);
		string animationName = _GetRandomIdleAnimationName();
		animation.CrossFade(animationName, blendTime);
		yield return new WaitForSeconds(animation.GetClip(animationName).length);
		if(completeAction != null)
		{
			completeAction();
		}
	}
	/// <summary>
	/// Without a condition nothing is played and completeAction never runs; unlike the other two
	/// coroutines, completeAction runs right after the cross-fade starts rather than after the clip
	/// ends.
	/// </summary>
	public IEnumerator StartAnimation(string animationName, float waitTime, float blendTime, Func<bool> condition = null, Action completeAction = null)
	{
		yield return new WaitForSeconds(waitTime);
        if (condition != null)
        {
            if (condition())
            {
                animation.CrossFade(animationName, blendTime);

                if (completeAction != null)
                {
                    completeAction();
                }
            }
        }
	}
}
}
