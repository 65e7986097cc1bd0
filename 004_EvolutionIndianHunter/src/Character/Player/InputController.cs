using UnityEngine;
using Lanvovio.Mobile.UI;
using Evolution.IndianHunter.Components;
using Evolution.IndianHunter.GUI.Controls;

namespace Evolution.IndianHunter.Character.Player
{
    /// <summary>
    /// Abstract input handling component. Platform independent input branches off to
    /// MobileInputController or PCInputController.
    /// </summary>
    [AddComponentMenu("")]
    public class InputController : MonoBehaviour
    {
        /// <summary>
        /// Accepted values: -1 for left, 0 for standing still, +1 for right. 
        /// </summary>
        public float HorizontalInput { get; protected set; }
        
        /// <summary>
        /// Accepted values: -1 for walking backward, 0 for standing still, +1 for walking forward. 
        /// </summary>
        public float VerticalInput { get; protected set; }
        
        public float ShootInput { get; protected set; }

        public float JumpInput { get; protected set; }
        
        /// <summary>
        /// Rotation of the camera around the Y axis
        /// </summary>
        public float CameraHorizontalInput {
            // Setting a changed value sends a "CAMERA" ActionData with the values from before this
            // set, since the field is assigned only after the send.
            get {
                return _CameraHorizontalInput;
            }
            protected set {
                if (_CameraHorizontalInput != value)
                {
                    new ActionData(this, "camera", ActionState.Updated, new float[]{ _CameraHorizontalInput, _CameraVerticalInput }).Send("CAMERA");
                }
                _CameraHorizontalInput = value;
            }
        }
        
        /// <summary>
        /// Rotation of the camera around the X axis
        /// </summary>
        public float CameraVerticalInput {
            // Same as the horizontal setter: the message carries the old pair, before the new
            // value is stored.
            get {
                return _CameraVerticalInput;
            }
            protected set {
                if (_CameraVerticalInput != value)
                {
                    new ActionData(this, "camera", ActionState.Updated, new float[]{ _CameraHorizontalInput, _CameraVerticalInput }).Send("CAMERA");
                }
                _CameraVerticalInput = value;
            }
        }

        /// <summary>
        /// True if the player is in combat mode.
        /// </summary>
        public bool CombatMode {
            // Read from the global StateManager, so every controller shares one combat flag.
            get { return StateManager.CombatMode; }
        }
        
        /// <summary>
        /// Location of the camera rotation around the Y axis
        /// </summary>
        private float _CameraHorizontalInput = 0.0f;
        
        /// <summary>
        /// Location of the camera rotation around the X axis
        /// </summary>
        private float _CameraVerticalInput = 0.0f;

        /// <summary>
        /// Virtual method, which is called on each Frame
        /// </summary>
        protected virtual void Update()
        { }

        protected virtual void Awake()
        {}
    }
}
