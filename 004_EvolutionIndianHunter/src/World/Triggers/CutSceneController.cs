/*
 * Plays a camera cut scene once when the player, or a chosen object standing in for it, enters
 * this trigger. StartCutScene disables player input, gives the player camera a start point and a
 * target, starts optional audio and flight animations, waits, fades out, and then calls
 * _AbortCameraFade. That call restores input and releases the camera. Once StartAbortTimer has
 * run, a touch or mouse press calls the same method early. Update then lowers the audio volume
 * each frame while _isFadingOut is set. _CutSceneStarted is never reset, so each controller plays
 * at most once.
 */
using UnityEngine;
using System.Collections;
using Evolution.IndianHunter.Character.Player;
using System;
using Evolution.IndianHunter.Character.NPC;


namespace Evolution.IndianHunter.World.Triggers
{
    [AddComponentMenu("! EVO !/Triggers/CutSceneController")]
    class CutSceneController : MonoBehaviour
    {
	    /// <summary>
	    /// Replaced by the length of the "CamFlight" clip when CameraPositionStart has one.
	    /// </summary>
	    public float CutSceneLength = 1.0f;
        public float CameraFadeTime = 1.0f;
        public bool LookAtTarget = false;
        public bool ShowGUI = false;
        public bool ActivatedByNPC = false;
        /// <summary>
        /// Set by StartAbortTimer after _WaitTimeForAbort and never cleared.
        /// </summary>
        private bool abortEnabled = false;

        public GameObject CameraPositionStart;
        public GameObject CameraPositionEnd;
        public GameObject CutSceneTarget;
        /// <summary>
        /// Each entry must carry a CutSceneController, which is disabled when this scene starts.
        /// </summary>
        public GameObject[] ColliderToDeactive;
        public GameObject TriggerObject;
        public GameObject PlayerObject;
        /// <summary>
        /// Each entry must carry a CrowExtension.
        /// </summary>
        public GameObject[] CrowToFollow;

        private PlayerCharacter _PlayerData = null;
        private NpcCharacter _NpcPlayerData = null;
        private bool _CutSceneStarted = false;
        private Camera _UICamera;
        private Single _WaitTimeForAbort = 3f; // in secs
        /// <summary>
        /// Subtracted once per frame, so a fade from volume 1 takes 100 frames regardless of frame
        /// rate.
        /// </summary>
        private Single _FadeOutVolumeStep = 0.01f;
        private Boolean _isFadingOut = false;
        public Boolean IsAbortable = true;

        void Start()
        {
            // Requires a scene object named "UICamera".
            _UICamera = GameObject.Find("UICamera").camera;
        }

        void Update()
        {
            // Both sources fade in the same frame. When the start audio reaches zero it clears
            // _isFadingOut, and the check in the target branch then stops the target audio in that
            // same frame. The target fades to zero alone only when the start object has no playing
            // clip.
            if(_isFadingOut)
            {
                    if(CameraPositionStart.audio != null)
                    {
                        if(CameraPositionStart.audio.clip != null)
                        {
                            CameraPositionStart.audio.volume -= _FadeOutVolumeStep;
                            if(CameraPositionStart.audio.volume <= 0f)
                            {
                                _isFadingOut = false;
                                CameraPositionStart.audio.Stop();
                            }
                        }
                    }
                    if(CutSceneTarget.audio != null)
                    {
                        if(CutSceneTarget.audio.clip != null)
                        {
                            CutSceneTarget.audio.volume -= _FadeOutVolumeStep;
                            if((CutSceneTarget.audio.volume <= 0f) || !_isFadingOut)
                            {
                                _isFadingOut = false;
                                CutSceneTarget.audio.Stop();
                            }
                        }
                    }
            }

            // After an abort, later presses still reach _AbortCameraFade, which does nothing
            // because _PlayerData is null by then.
            if(_CutSceneStarted && abortEnabled && IsAbortable)
            {
    	        if (Input.touchCount > 0) 
		        {
			        if (Input.GetTouch (0).phase == TouchPhase.Began) 
			        {
                        Debug.Log("Aborted From here");
                        _AbortCameraFade();
			        }
		        }
		
		        // This is true on every frame the button is held, unlike the touch check, which
		        // only reacts to a touch beginning.
		        if (Input.GetMouseButton(0))
		        {
			        _AbortCameraFade();	
		        }
            }
        }

        /// <summary>
        /// When ActivatedByNPC is set and the entering collider is TriggerObject, the player is
        /// read from PlayerObject. Otherwise the entering collider itself must carry a
        /// PlayerCharacter or PlayerRideCharacter.
        /// </summary>
        void OnTriggerEnter(Collider other)
        {
	        if(_CutSceneStarted == false)
	        {
                PlayerCharacter playerData;
                if(ActivatedByNPC && TriggerObject != null && PlayerObject != null && TriggerObject == other.gameObject)
                {
                    playerData = PlayerObject.GetComponent<PlayerCharacter>();
                    if(playerData == null)
                        playerData = PlayerObject.GetComponent<PlayerRideCharacter>();
                }
                else
                {
                    playerData = other.GetComponent<PlayerCharacter>();
                    if(playerData == null)
                        playerData = other.GetComponent<PlayerRideCharacter>();
                }

                // While the UI camera is enabled the scene does not start and the player camera is
                // only set black. OnTriggerStay starts the scene later, once the UI camera is
                // disabled and the player is still inside.
                if(_UICamera.enabled == false)
                {
                    if(playerData != null)
                    {
                        StartCoroutine(StartCutScene(playerData));
                        _CutSceneStarted = true;
                    }  
                }
                else
                {
                    if(playerData != null)
                    {
                        playerData.Camera.SetCameraBlack();
                    }
                }
            }
	    }	

	    void OnTriggerStay(Collider other)
	    {
	        if(_CutSceneStarted == false)
	        {
                if (_UICamera.enabled == false)
                {
                    PlayerCharacter playerData;
                    if(ActivatedByNPC && TriggerObject != null && PlayerObject != null && TriggerObject == other.gameObject)
                    {
                        playerData = PlayerObject.GetComponent<PlayerCharacter>();
                        if(playerData == null)
                            playerData = PlayerObject.GetComponent<PlayerRideCharacter>();
                    }
                    else
                    {
                        playerData = other.GetComponent<PlayerCharacter>();
                        if(playerData == null)
                            playerData = other.GetComponent<PlayerRideCharacter>();
                    }

                    if(playerData != null)
                    {
                        StartCoroutine(StartCutScene(playerData));
                        _CutSceneStarted = true;
                    }  
                }
            }
	    }

	    /// <summary>
	    /// Needs both CameraPositionStart and CutSceneTarget. If either is missing nothing plays,
	    /// yet the caller has already marked the scene as started.
	    /// </summary>
	    private IEnumerator StartCutScene(PlayerCharacter playerData)
       	{
            if(playerData != null)
            {
                if(CameraPositionStart != null && CutSceneTarget != null)
                {
                    // Started by name so that StopCoroutine("StartAbortTimer") below can stop it.
                    StartCoroutine("StartAbortTimer");

                    if(ColliderToDeactive != null)
                    {
                        foreach(GameObject entry in ColliderToDeactive)
                            entry.GetComponent<CutSceneController>().enabled = false;
                    }

                    if(CrowToFollow != null)
                    {
                        foreach(GameObject entry in CrowToFollow)
                            entry.GetComponent<CrowExtension>().StartInitFollowCharacterInLevel12();
                    }

                    _PlayerData = playerData;
                    _PlayerData.DisableCharacterInput();

                    if(LookAtTarget)
                    {
                        // Turns the player toward the target at the player's own height, so only
                        // the heading changes.
                        _PlayerData.transform.LookAt(new Vector3(CutSceneTarget.transform.position.x,_PlayerData.transform.position.y,CutSceneTarget.transform.position.z));
                        _PlayerData.Camera.SetCameraBehindPlayer();
                    }

                    _PlayerData.Camera.SetNewCutSceneTarget(CameraPositionStart.transform,CutSceneTarget.transform,ShowGUI);

                    if(CameraFadeTime > 0.0f)
                        _PlayerData.Camera.StartFadeIn(CameraFadeTime,ShowGUI);

                    if(CameraPositionStart.audio != null)
                    {
                        if(CameraPositionStart.audio.clip != null)
                        {
                            CameraPositionStart.audio.Play();
                            // The volume is set to the current music volume, replacing any value
                            // left lower by an earlier fade.
                            CameraPositionStart.audio.volume = StateManager.MusicVolume;
                        }
                    }
                    if(CutSceneTarget.audio != null)
                    {
                        if(CutSceneTarget.audio.clip != null)
                        {
                            CutSceneTarget.audio.Play();
                            CutSceneTarget.audio.volume = StateManager.MusicVolume;
                        }
                    }
                                    
                    if(CameraPositionStart.animation != null)
                    {
                        if(CameraPositionStart.animation.GetClip("CamFlight") != null)
                        {
                            CameraPositionStart.animation.Play("CamFlight");
                            // Example: an 8 second CamFlight clip with CameraFadeTime 1 waits 7
                            // seconds, fades out for 1 second, and releases the player at 8
                            // seconds.
                            CutSceneLength = CameraPositionStart.animation.GetClip("CamFlight").length;
                        }
                    }

                    if(CutSceneTarget.animation != null)
                    {
                        if(CutSceneTarget.animation.GetClip("TargetFlight") != null)
                            CutSceneTarget.animation.Play("TargetFlight");
                    }

                    yield return new WaitForSeconds(CutSceneLength-CameraFadeTime);

                    // If the scene was aborted early, _PlayerData is null, so the fade-out is
                    // skipped. The coroutine still runs to its end.
                    if(_PlayerData != null)
                        _PlayerData.Camera.StartFadeOut(CameraFadeTime,ShowGUI);

                    if(CameraFadeTime > 0.0f)
                        yield return new WaitForSeconds(CameraFadeTime);

                    // Keeps abort input disabled when the scene ends before _WaitTimeForAbort has
                    // passed.
                    StopCoroutine("StartAbortTimer");

                    _AbortCameraFade();
                }
            }
        }

        private IEnumerator StartAbortTimer()
        {
            yield return new WaitForSeconds(_WaitTimeForAbort);
            abortEnabled = true;
        }

        /// <summary>
        /// Fading starts only for objects whose audio has a clip. Input and camera are restored
        /// only while CameraPositionStart exists. Clearing _PlayerData makes repeated calls do
        /// nothing.
        /// </summary>
        private void _AbortCameraFade()
        {
            if(_PlayerData != null)
            {
                if(CameraPositionStart != null)
                {
                    if(CameraPositionStart.audio != null)
                    {
                        if(CameraPositionStart.audio.clip != null)
                        {
                            _isFadingOut = true;
                        }
                    }

                    _PlayerData.EnableCharacterInput();
                    _PlayerData.Camera.SetNewCutSceneTarget(null,null,false);
                    _PlayerData = null;
                }

                if(CutSceneTarget != null)
                {
                    if(CutSceneTarget.audio != null)
                    {
                        if(CutSceneTarget.audio.clip != null)
                        {
                            _isFadingOut = true;
                        }
                    }
                }
            }
        }
    }
}
