using System;

namespace Evolution.IndianHunter.Components
{
    /// <summary>
    /// Where the third-person camera sits around the player and how far it may turn.
    /// </summary>
    [Serializable]
    public class CameraInfo : Evolution.Components.ComponentInfo
    {
        public float LookAtVerticalOffset { get; set; }
        public float LookAtDistance { get; set; }
        public float PlayerOffsetLimit { get; set; }
        public float HorizontalOffset { get; set; }
        public float PCYawModifier { get; set; }
        public float PCPitchModifier { get; set; }
        public float CameraVerticalShift { get; set; }
        public float CameraPitchUpperLimit { get; set; }
        public float CameraPitchLowerLimit { get; set; }

        public CameraInfo(uint id) : base(id)
        {
        }
    }
}
