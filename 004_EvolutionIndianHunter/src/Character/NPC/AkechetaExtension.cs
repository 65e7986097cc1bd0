/*
 * Extends an NPC that has body parts. It asks objects on DontPushNpcAtLayer to move out of its
 * way, marks itself injured when either of two levels loads, and plays a rating animation and
 * sound when a level ends. Awake subscribes the level-over handler to the MISC action channel and
 * the level-loaded handler to StateManager, and OnDestroy removes both.
 */
using System;
using UnityEngine;
using Evolution.IndianHunter.Types;

namespace Evolution.IndianHunter.Character.NPC
{
    [RequireComponent(typeof (NpcCharacter))]
    [AddComponentMenu("! EVO !/Alive/Extension-Akecheta")]
    public class AkechetaExtension : NPCBaseWithBodyParts
    {
        public LayerMask DontPushNpcAtLayer = IHData.Instance.DontPushLayer;
        private bool _UseRandomIdleAnimationsSet;


        protected override void Awake()
        {
            if (EvoApplication.ActionChannels != null)
            {
                EvoApplication.ActionChannels["MISC"].Add(HandleLevelOver);
            }
			StateManager.LevelLoaded += HandleLevelLoaded;
            base.Awake();
        }

        private void OnControllerColliderHit(ControllerColliderHit hit)
        {
            CheckAvoidance(hit.transform.root.gameObject);
        }

        private void OnTriggerEnter(Collider other)
        {
            CheckAvoidance(other.transform.root.gameObject);
        }

        private void CheckAvoidance(GameObject other)
        {
            bool m_ShouldAvoidGameObject =
                (DontPushNpcAtLayer.value & 1 << other.layer) != 0;

            // Receivers under the other object's root get this NPC's forward direction; objects
            // without MoveOutOfWay are ignored.
            if (m_ShouldAvoidGameObject) other.transform.root.BroadcastMessage("MoveOutOfWay", transform.forward, SendMessageOptions.DontRequireReceiver);
        }

        private void OnDestroy()
        {
			EvoApplication.ActionChannels["MISC"].Remove(HandleLevelOver);
			StateManager.LevelLoaded -= HandleLevelLoaded;
        }

		private void HandleLevelLoaded(Level level)
		{
			if (level.LevelID == LevelID.IH7_LEVEL01 || level.LevelID == LevelID.IH7_LEVEL02)
			{	
				gameObject.GetComponent<NpcCharacter>().State = CharacterState.Injured;
			}
		}
        
        private void HandleLevelOver(ActionData data)
        {
            // Matches names such as IH_LEVEL_03_OVER, except while Level_07 is the current level.
            // Three or more feathers select the positive rating clip.
            if (data.Name.StartsWith("IH_LEVEL_") && data.Name.EndsWith("_OVER") &&
                StateManager.LevelStates.Level != Level.Level_07)
            {
                int feathers = StateManager.LevelStates.Feathers;

                string anim = "rating_neg";
                if (feathers >= 3)
                {
                    anim = "rating_pos";
                }

                var animationController = gameObject.GetComponent<NPCAnimationController>();

                animationController.StartCoroutine(animationController.StartAnimation(anim, 0f, 0.2f, () => true));

                AudioSource.PlayClipAtPoint(IHData.Instance.Bong, Vector3.zero, StateManager.EffectsVolume);
            }
        }

        protected override void Update()
        {
            if (!_UseRandomIdleAnimationsSet)
            {
                var myAnimationController = GetComponent<NPCAnimationController>();
                if (myAnimationController != null)
                {
                    myAnimationController.UseRandomIdleClipPosition = true;    
                }
                // Set even when no controller is found, so the lookup runs only once.
                _UseRandomIdleAnimationsSet = true;
            }
            base.Update();
        }
    }
}
