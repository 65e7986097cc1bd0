using UnityEngine;

namespace Evolution.IndianHunter.Character.Player
{
    /// <summary>
    /// For PC playing, the input has to simulate touch events.
    /// </summary>
    [AddComponentMenu("")]
    public class PCInputController : InputController
    {
        private float _dampVelocity = 0.0f;
        int _LayerMask = 0;

        /// <summary>
        /// The Player layer index is turned into a one-bit mask, so the click raycast hits only
        /// that layer.
        /// </summary>
        protected override void Awake ()
        {            
            base.Awake ();
            
            //LayerMask
            _LayerMask = LayerMask.NameToLayer("Player");
            _LayerMask = 1 << _LayerMask;
            
        }


        protected override void Update ()
        {
            base.Update ();

            // Both keys are checked on release, in and out of combat.
            if(Input.GetKeyUp(KeyCode.U))Time.timeScale=0.2f;
            if(Input.GetKeyUp(KeyCode.I))Time.timeScale=1f;
            
            //Combat-Mode
            if (CombatMode)
            {
                //Forward|Backward
                if (Input.GetKey(KeyCode.DownArrow))
                {
                    VerticalInput = -1;
                }
                else if(Input.GetKey(KeyCode.UpArrow))
                {
                    // Forward in combat is 700 plus the frame time, for example 700.02 at 0.02 s,
                    // and plain 1 under WalkInCombatMode.
                    VerticalInput = 1 * 700f + Time.deltaTime;
                    if (StateManager.WalkInCombatMode)
                    {
                        VerticalInput = 1;
                    }
                }
                else VerticalInput = 0;
                
                //Left|Right
                if (Input.GetKey(KeyCode.RightArrow))
                {
                    // Combat strafing sends only ±0.001 instead of ±1.
                    HorizontalInput = 0.001f;
                }
                else if (Input.GetKey(KeyCode.LeftArrow))
                {
                    HorizontalInput = -0.001f;
                }
                else HorizontalInput = 0;

                
                // CameraMovement
                if (Input.GetKey(KeyCode.A))
                {
                    // Combat yaw is a fifth of the normal rate, and pitch below is half. With a
                    // PCYawModifier of 50, the yaw input is 10 instead of 50.
                    CameraHorizontalInput = -1 * MiscLibrary.CameraNormalSettings.PCYawModifier * 0.2f;
                }
                else if (Input.GetKey(KeyCode.D))
                {
                    CameraHorizontalInput = 1 * MiscLibrary.CameraNormalSettings.PCYawModifier * 0.2f;
                }
                else CameraHorizontalInput = 0;
                
                if (Input.GetKey(KeyCode.W))
                {
                    CameraVerticalInput = 1 * MiscLibrary.CameraNormalSettings.PCPitchModifier * 0.5f;
                }
                else if (Input.GetKey(KeyCode.S))
                {
                    CameraVerticalInput = -1 * MiscLibrary.CameraNormalSettings.PCPitchModifier * 0.5f;
                }
                else CameraVerticalInput = 0;
                
                //To shoot and Run
                
                if (Input.GetKey(KeyCode.Space) && StateManager.WalkInCombatMode)
                {
                    // Holding Space shoots only when walking is allowed in combat; otherwise
                    // ShootInput drops to 0 each frame.
                    ShootInput = 1000;
                }
                else ShootInput = 0;
            }
            else
            {
                //Forward|Backward
                if (Input.GetKey(KeyCode.DownArrow))
                {
                    // Shift slows movement to 0.7 and Alt to 0.2. Alt is checked last, so with
                    // both held the result is -0.2; the same pattern repeats for every direction
                    // below.
                    VerticalInput = -1;
                    if (Input.GetKey(KeyCode.LeftShift))
                    {
                        VerticalInput = -0.7f;
                    }
                    if (Input.GetKey(KeyCode.LeftAlt))
                    {
                        VerticalInput = -0.2f;
                    }
                }
                else if(Input.GetKey(KeyCode.UpArrow))
                {
                    VerticalInput = 1 ;
                    if (Input.GetKey(KeyCode.LeftShift))
                    {
                        VerticalInput = 0.7f;
                    }
                    if (Input.GetKey(KeyCode.LeftAlt))
                    {
                        VerticalInput = 0.2f;
                    }
                }
                else VerticalInput = 0;
                
                //Left|Right
                if (Input.GetKey(KeyCode.RightArrow))
                {
                    HorizontalInput = 1;
                    if (Input.GetKey(KeyCode.LeftShift))
                    {  
                        HorizontalInput = 0.7f;
                    }
                    if (Input.GetKey(KeyCode.LeftAlt))
                    {
                        HorizontalInput = 0.2f;
                    }
                }
                else if (Input.GetKey(KeyCode.LeftArrow))
                {
                    HorizontalInput = -1;
                    if (Input.GetKey(KeyCode.LeftShift))
                    {
                        HorizontalInput = -0.7f;
                    }
                    if (Input.GetKey(KeyCode.LeftAlt))
                    {
                        HorizontalInput = -0.2f;
                    }
                }
                else HorizontalInput = 0;

                
                //ToJump
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    // GetKeyDown is true only in the frame the key goes down, so JumpInput is 1000
                    // for that one frame.
                    JumpInput = 1000;
                }
                else
                {
                    JumpInput = 0;
                }
                
                //ToJump
                if (JumpInput == 0)
                {
                    // A left click counts only when Space did not already trigger a jump this
                    // frame.
                    if (Input.GetMouseButtonDown(0))
                    {
                        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                        RaycastHit hit;
                        // The ray runs from the main camera through the cursor, limited to 10
                        // units and to the Player layer.
                        if (Physics.Raycast(ray, out hit, 10f,_LayerMask))
                        {
                            // Either the walking or the riding player component on the hit object
                            // triggers a jump.
                            if ((hit.collider.gameObject.GetComponent<PlayerCharacter>() != null) || 
                                (hit.collider.gameObject.GetComponent<PlayerRideCharacter>() != null)
                                )
                            {
                                JumpInput = 1000;
                            }
                        }
                    }
                }
                
                // CameraMovement
                if (Input.GetKey(KeyCode.A))
                {
                    // Outside combat, the camera keys use the full yaw and pitch modifiers.
                    CameraHorizontalInput = -1 * MiscLibrary.CameraNormalSettings.PCYawModifier;
                }
                else if (Input.GetKey(KeyCode.D))
                {
                    CameraHorizontalInput = 1 * MiscLibrary.CameraNormalSettings.PCYawModifier;
                }
                else CameraHorizontalInput = 0;
                
                if (Input.GetKey(KeyCode.W))
                {
                    CameraVerticalInput = 1 * MiscLibrary.CameraNormalSettings.PCPitchModifier;
                }
                else if (Input.GetKey(KeyCode.S))
                {
                    CameraVerticalInput = -1 * MiscLibrary.CameraNormalSettings.PCPitchModifier;
                }
                else CameraVerticalInput = 0;
            }
        }
    }
}
