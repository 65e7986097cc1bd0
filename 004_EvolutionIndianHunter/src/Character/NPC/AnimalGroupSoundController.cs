using System;
using Evolution.IndianHunter.Character.NPC;
using UnityEngine;

namespace Evolution.IndianHunter.Character.NPC
{
    // experimental code to make animal sounds way better in sync
    [RequireComponent ( typeof ( AudioSource ) )]
    public class AnimalGroupSoundController : MonoBehaviour
    {
        //Attachments:
        // contains the AudioClips to switch between in the proper order as the AnimationNames list
        public AudioClip[] AudioClips;
        // contains the AnimationNames to switch between in the proper order as the AudioClips list
        public String[] AnimationNames;
        // the different volumes at which the AudioClips are played
        public float[] AudioVolumes;
        // the Transforms which are checked for Animations and audio in the update method
        public Transform[] ObjectsToObserve;

        //private:
        //The AudioSource playing the clips
        private AudioSource AudioPlayer;
        // the currently playing AnimationName
        private String currentAnimationName = "";
        // needed to stop at the right volume whilst fading out
        private int fadeOutCounter = 100;
        // if true the fadeOut is handled.
        private bool fadeOut = false;
        // counter which controls whether the attached Transforms are checked for new Animations
        private int updateDateCounter = 0;
        // the generic group containg the Animals
        private Transform group;

        public void Awake ()
        {
        }


        // gets the AudioSource and the group containing the animals
        public void Start ()
        {
            AudioPlayer = GetComponent < AudioSource > ();
            group = transform.parent;
        }

        public void Update ()
        {
            SetSoundPosition ();
            // The group's animation is sampled every tenth frame only, because the counter wraps
            // from 10 back to 0.
            if (updateDateCounter % 10 == 0)
            {
                GetNewSoundForGroup ();
            }

            if (fadeOut)
            {
                HandleFadeOutSound ();
            }
            updateDateCounter++;
            if (updateDateCounter >= 10)
            {
                updateDateCounter = 0;
            }
        }

        public void OnDestroy ()
        {
        }


        /// <summary>
        /// Goes through each animation and checks all animals which one is currently playing.
        /// The sound is then changed to correspond with most animals.
        /// </summary>
        private void GetNewSoundForGroup ()
        {
            string mostCommonAnimation = "";
            string lastAnimation = "";
            string secondLastAnimation = "";
            int counter = 0;

            foreach (Transform child in ObjectsToObserve)
            {
                // Only the first three observed objects vote; later entries change nothing.
                if (counter == 0)
                {
                    mostCommonAnimation = GetPlayingAnimName (child);
                }
                if (counter == 1)
                {
                    if ( !child.animation.IsPlaying( mostCommonAnimation ) )
                    {
                        lastAnimation = GetPlayingAnimName (child);
                    }
                    else
                    {
                        lastAnimation = mostCommonAnimation;
                    }
                }
                if (counter == 2)
                {
                    // When the first two differ, the third breaks the tie; if it plays neither,
                    // its own animation wins, as long as it matches a known name.
                    if ( mostCommonAnimation != lastAnimation )
                    {
                        if ( child.animation.IsPlaying( lastAnimation ) )
                        {
                            mostCommonAnimation = lastAnimation;
                        }
                        else if ( !child.animation.IsPlaying( mostCommonAnimation ) )
                        {
                            secondLastAnimation = GetPlayingAnimName (child);
                            if (secondLastAnimation != "")
                            {
                                mostCommonAnimation = secondLastAnimation;
                            }
                        }
                    }
                }
                counter++;
            }
            if (mostCommonAnimation != currentAnimationName)
            {
                currentAnimationName = mostCommonAnimation;
                // The fade starts at the current volume as a percentage, e.g. 0.8 gives 80, so 16
                // calls bring it to zero in steps of 5.
                fadeOutCounter = (int)(audio.volume*100);
                fadeOut = true;
            }
        }

        /// <summary>
        /// Sets the Position for the sound which is the average between all animals in the group.
        /// </summary>

        private void SetSoundPosition ()
        {
            Vector3 avgPos = new Vector3( 0, 0, 0 );
            int childCount = 0;

            foreach (Transform child in group)
            {
                if ( child != transform )
                {
                    avgPos = avgPos + child.position;
                    childCount++;
                }
            }
            // If the parent holds only this object, childCount is zero and the division gives NaN
            // components.
            transform.position = new Vector3( avgPos.x / childCount, avgPos.y / childCount, avgPos.z / childCount );
        }

        /// <summary>
        /// Gets the animation which is currently played by the child.
        /// </summary>

        private string GetPlayingAnimName (Transform child)
        {
            foreach (string animName in AnimationNames)
            {
                if ( child.animation.IsPlaying( animName ) )
                {
                    return animName;
                }
            }
            return "";
        }

        /// <summary>
        /// Stops the sound from playing when all animals are in idle.
        /// Switches to next audioclip if in between sounds.
        /// </summary>

        private void HandleFadeOutSound ()
        {
            // A new clip starts only after the old one has faded out fully.
            fadeOutCounter -= 5;
            if (fadeOutCounter <= 0)
            {
                int index = 0;
                foreach (String anim in AnimationNames)
                {
                    if (anim == currentAnimationName)
                    {
                        break;
                    }
                    index++;
                }
                // An animation missing from AnimationNames, including the empty name, stops the
                // sound and plays nothing in its place.
                if (index >= AnimationNames.Length)
                {
                    index = 0;
                    fadeOut = false;
                    audio.Stop ();
                }
                else
                {
                    fadeOut = false;
                    audio.Stop ();
                    // AudioClips and AudioVolumes must be at least as long as AnimationNames,
                    // since they share the index.
                    audio.clip = AudioClips [index];
                    audio.volume = AudioVolumes [index];
                    if ( audio.enabled)
                        audio.Play ();
                    // loop is set after Play, and the new clip keeps looping until the next
                    // animation change.
                    audio.loop = true;
                }
            }
            else
            {
                audio.volume = fadeOutCounter * 0.01f;
            }
        }
    }
}
