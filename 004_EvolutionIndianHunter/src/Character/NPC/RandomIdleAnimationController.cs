using UnityEngine;
using System.Collections;

namespace Evolution.IndianHunter.Character.NPC
{
    /// <summary>
    /// A Controller-Behaviour for the NPCs within IndianHunter, which plays randomly
    /// one or more Idle-Animations which this NPC provides.
    /// Please notice, that there is only one Animation-Clip per Animation used, the
    /// loop-property is set ON in the Unity-Editor.
    /// To prevent an unnatural animation using quick cut-offs this controller blends
    /// the animation with a cross-fade (no loop needed because of that).
    /// </summary>
    [AddComponentMenu("! EVO !/Alive/RandomIdleAnimationController")]
    internal class RandomIdleAnimationController : MonoBehaviour
    {
        /// <summary>
        /// The number of possible idle-animations a NPC has.
        /// </summary>
        public int NumberOfIdleAnimations = 1;

        /// <summary>
        /// the minimum duration a cross-fade blend between OldAnimation
        /// and the new idle-animation will take to accomplish.
        /// </summary>
        public float MinimumBlendWaitTime = 0.1f;

        /// <summary>
        /// the maximum duration a cross-fade blend between OldAnimation
        /// and the new idle-animation will take to accomplish.
        /// </summary>
        public float MaximumBlendWaitTime = 0.2f;

        /// <summary>
        /// The factor by which the animation speed is influenced (randomly).
        /// </summary>
        private float _Speed = 1.0f;

        /// <summary>
        /// randomized the speed at which the animation will play
        /// </summary>
        private void Start()
        {
            //start the Behaviour's controll-loop
            StartCoroutine(StartAnimation());

            //randomized speed
            _Speed = Random.Range(0.7f, 1.0f);

            //set speed to random-value
            foreach (AnimationState animState in animation)
            {
                // Every state on this object gets the same speed, so all idle clips of one NPC run
                // at one pace while separate NPCs drift out of step.
                animState.speed = _Speed;
            }
        }

        /// <summary>
        /// Creates the Idle-Animation-Name the way Idle{NumberToABC}
        /// uses NumberOfIdleAnimations and IdleName to create name
        /// </summary>
        /// <returns> name as string</returns>
        private string _GetRandomIdleAnimationName()
        {
            // The name is "Idle" plus a letter, so with three animations the clips must be named
            // IdleA, IdleB and IdleC.
            string IdleName = "Idle";
            string CreatedName = "";
            string alphabet = "ABCDEFG";

            //Creates Animation names by getting the IdleName
            //and than getting the alphabet-number
            CreatedName = IdleName;

            //randomized from 0 to Number of idleAnimation
            int randomIdleAnimationNumber = Random.Range(0, NumberOfIdleAnimations);
            // Random.Range with int bounds excludes the maximum, so the index runs 0 to
            // NumberOfIdleAnimations - 1. Values of seven or more beyond the alphabet give the
            // bare "Idle", and so does a count of zero or one.
            if (randomIdleAnimationNumber >= 0 && randomIdleAnimationNumber < alphabet.Length)
            {
                //adds character from alphabet to string 
                CreatedName += alphabet[randomIdleAnimationNumber];
            }

            //return string with complete AnimationName
            return CreatedName;
        }

        /// <summary>
        /// This loops for the whole life of the component and stops only when the coroutine or
        /// object is stopped.
        /// </summary>
        public IEnumerator StartAnimation()
        {
            while (true)
            {
                // The pause before each blend uses the blend-time range, so it lasts 0.1 to 0.2
                // seconds with the default values.
                yield return new WaitForSeconds(Random.Range(MinimumBlendWaitTime, MaximumBlendWaitTime));

                //Gets the AnimationNameOfTheIdleAnimation
                string CreatedAnimationName = _GetRandomIdleAnimationName();

                //now we play it with a blend, randomized crossfadeduration
                animation.CrossFade(CreatedAnimationName, Random.Range(MinimumBlendWaitTime, MaximumBlendWaitTime));

                // The wait follows the default clip's length, not the clip just picked, divided by
                // the speed factor. A 2 second clip at speed 0.8 gives a 2.5 second wait.
                yield return new WaitForSeconds(animation.clip.length / _Speed);
            }
        }

    }
}
