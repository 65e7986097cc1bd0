using System;

namespace Evolution.IndianHunter.Components
{
    /// <summary>
    /// How a character moves: speeds (units per second at full movement), smoothing, turning,
    /// jumping and gravity.
    /// </summary>
    [Serializable]
    public class CharacterInfo : Evolution.Components.ComponentInfo
    {
        public float RunSpeed { get; set; }
        /// <summary>Seconds the movement speed needs to go from standing to full speed.</summary>
        public float SpeedSmoothing { get; set; }
        /// <summary>Degrees per second.</summary>
        public float RotationSpeed { get; set; }
        public float InAirControlModifier { get; set; }
        public float JumpHeight { get; set; }
        public float Gravity { get; set; }
        public float MidAirSpeedModifier { get; set; }
        /// <summary>Degrees per second while in combat.</summary>
        public float CombatRotationSpeed { get; set; }
        public float DetectionDistance { get; set; }
        public float RideSpeed { get; set; }

        public CharacterInfo(uint id) : base(id)
        {
        }
    }
}
