using System.Collections.Generic;

using UnityEngine;

using Evolution.Components.Character;
using Evolution.IndianHunter.Character;
using Evolution.IndianHunter.Components;

// "MiscLibrary" is widely used for a place where unrelated(or related loosely) helper functions go
// but its somewhat misleading in that it should also contain important game data(sort of a junk drawer)
// so this file will initially contain all types of values relative to the object on screen, specific
// characters, animal types, statistical, balance based, ect.
//
// But it should not contain anything said to be engine or ESS specific, imagine it reads like spells, physics data, ect.
// Evolution.IndianHunter contains all game specific stuff

namespace Evolution.IndianHunter
{
    /// <summary>A location to store miscellaneous items or helper functions</summary>
    public static class MiscLibrary
    {
        // Source for data serializable by ESS
        public static readonly CharacterSheetInfo DefaultCharacterSheet;

        // Source for most(currently unused) least(currently used) data
        public static readonly CharacterInfo DefaultCharacterSettings;

        public static readonly CharacterInfo ChildCharacterSettings;

        public static readonly CameraInfo CameraNormalSettings;
        public static readonly CameraInfo CameraCombatSettings;
        public static readonly CameraInfo CameraRidingSettings;
        public static readonly CameraInfo CameraRidingCombatSettings;

        /// <summary>
        /// Every object built here takes the next value of one shared counter, so ids follow
        /// creation order: the sheet gets 0, its three slots 1 to 3, default settings 4, child
        /// settings 5, then cameras 6 to 9. Adding or moving an entry shifts every id after it.
        /// </summary>
        static MiscLibrary()
        {
            // Shared unique indicies
            uint counter = 0;

            #region CharacterSheetSlotInfo

            // Slots are the arms/head/chest/abillities ect

            DefaultCharacterSheet = new CharacterSheetInfo(counter++, new[]
                {
                    new CharacterSheetSlotInfo(counter++){Name = "LEFT_HAND", TransformName = "Bone_Lf_Hand_Att", SlotUsage = UsageType.Weapon},
                    new CharacterSheetSlotInfo(counter++){Name = "RIGHT_HAND", TransformName = "Bone_Rt_Hand_Att", SlotUsage = UsageType.Ability},
                    new CharacterSheetSlotInfo(counter++){Name = "ABILITIES", SlotUsage = UsageType.Ability}});

            #endregion

            #region CharacterSettings

            // Most Common settings that NPCs use
            // Used as the defaults for CharacterComponent, ect

            DefaultCharacterSettings = new CharacterInfo(counter++)
            {
                RunSpeed = 5.5f, SpeedSmoothing = 0.5f, RotationSpeed = 240.0f, InAirControlModifier = 3.0f,
                JumpHeight = 0.5f, Gravity = 1.0f, MidAirSpeedModifier = 0.5f, CombatRotationSpeed = 180.0f,
                DetectionDistance = 20f, RideSpeed = 10f
            };

            // DetectionDistance is not set here, unlike the defaults, so children keep whatever
            // CharacterInfo leaves it at when unassigned.
            ChildCharacterSettings = new CharacterInfo(counter++)
            {
                RunSpeed = 5.0f, SpeedSmoothing = 0.5f, RotationSpeed = 240.0f, InAirControlModifier = 3.0f,
                JumpHeight = 0.5f, Gravity = 1.0f, MidAirSpeedModifier = 0.5f, CombatRotationSpeed = 180.0f,
                RideSpeed = 10f
            };

            #endregion

            #region CameraSettings

            // Only Players use these settings. (for now)

            CameraCombatSettings = new CameraInfo(counter++)
            {
                Name = "COMBAT_CAMERA",
                LookAtVerticalOffset = 2.0f, LookAtDistance = 2.0f, PlayerOffsetLimit = 1.0f,
                HorizontalOffset = 0.2f, PCYawModifier = 300.0f, PCPitchModifier = 45.0f,
                CameraVerticalShift = 1.5f, CameraPitchUpperLimit = 45.0f, CameraPitchLowerLimit = -30.0f
            };

            // Normal is built after combat, so it takes id 7 while combat takes 6; the field order
            // above does not decide the ids.
            CameraNormalSettings = new CameraInfo(counter++)
            {
                Name = "COMBAT_CAMERA",
                LookAtVerticalOffset = 1.7f, LookAtDistance = 3.0f, PlayerOffsetLimit = 2.0f,
                HorizontalOffset = 0f, PCYawModifier = 300.0f, PCPitchModifier = 20.0f,
                CameraVerticalShift = 0.5f, CameraPitchUpperLimit = 30.0f, CameraPitchLowerLimit = -15.0f
            };

            // An upper pitch limit of 0 keeps the riding camera from tilting past level in that
            // direction, while the lower limit still allows 20 degrees the other way.
            CameraRidingSettings = new CameraInfo(counter++)
            {
                Name = "RIDING_CAMERA",
                LookAtVerticalOffset = 3.0f, LookAtDistance = 10.0f, PlayerOffsetLimit = 2.0f,
                HorizontalOffset = 0f, PCYawModifier = 300.0f, PCPitchModifier = 20.0f,
                CameraVerticalShift = 0.5f, CameraPitchUpperLimit = 0.0f, CameraPitchLowerLimit = -20.0f
            };

            // This takes the last id, 9. A new camera added after it gets 10 and shifts nothing.
            CameraRidingCombatSettings = new CameraInfo(counter++)
            {
                Name = "RIDING_COMBAT_CAMERA",
                LookAtVerticalOffset = 2.2f, LookAtDistance = 2.0f, PlayerOffsetLimit = 0.5f,
                HorizontalOffset = 0.4f, PCYawModifier = 300.0f, PCPitchModifier = 45.0f,
                CameraVerticalShift = 1.5f, CameraPitchUpperLimit = 45.0f, CameraPitchLowerLimit = -30.0f
            };

            #endregion
        }

        // For npcs mods or modes can supply custom values
        private static Dictionary<NPC, CharacterInfo> _NPCSettings = new Dictionary<NPC, CharacterInfo>();
        /// <summary>
        /// Each dictionary is keyed by NPC, so a given NPC maps to at most one entry. An NPC with
        /// no entry falls back to the shared defaults.
        /// </summary>
        private static Dictionary<NPC, CharacterSheetInfo> _NPCSheets = new Dictionary<NPC, CharacterSheetInfo>();

        public static CharacterInfo GetNPCSettings(NPC npc)
        {
            // A null npc throws from ContainsKey rather than falling back. Every unregistered NPC
            // gets the same DefaultCharacterSettings reference, so changes made through it reach
            // all of them.
            return (_NPCSettings.ContainsKey(npc)) ? _NPCSettings[npc] : DefaultCharacterSettings;
        }

        public static CharacterSheetInfo GetNPCSheet(NPC npc)
        {
            // As with settings, a null npc throws. Unregistered NPCs all share
            // DefaultCharacterSheet and its slot ids 1 to 3.
            return (_NPCSheets.ContainsKey(npc)) ? _NPCSheets[npc] : DefaultCharacterSheet;
        }

        public static bool PlayerIsNormalOrIsRiding(CharacterState state)
        {
            return state == CharacterState.Normal;
        }
    }
}
