using System;
using System.Collections;
using System.Collections.Generic;
using Lanvovio;
using Lanvovio.Mobile;
using Lanvovio.Mobile.UI;
using UnityEngine;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace Evolution.IndianHunter.Preloader
{
    /// <summary>
    /// Generic Preloader class for configuration using preloadedImages
    /// </summary>
    [RequireComponent(typeof(UIContainer))]
    [RequireComponent(typeof(AudioSource))]
    public class Preloader : MonoBehaviour
    {
        private const string MAIN_LEVEL = "IN_Main";

        //  store all the actions to be executed upon initalization completion

        private static readonly Queue<Action> _PreloadCompleteActions = new Queue<Action>();
        /// <summary>
        /// Volatile so the flag read by Invoke sees the write made when loading finishes.
        /// </summary>
        private static volatile bool _Completed = false;

        /// <summary>
        /// Point ot the loadingImage
        /// </summary>
        public Texture2D Logo;
        public AudioClip LogoSound;

        public float CoverShowTime = 1.5f;

        public Texture2D Cover;


        public Camera MainCamera;

        private AudioSource _AudioSource;
        private UIContainer _UIContainer;
        private float _TimeToStop;
        private Image _UIImage;

        private static Action _PreloaderCompleted;

        /// <summary>
        /// Handlers run once after loading, before the queued actions; one that is added later is
        /// never called.
        /// </summary>
        public static event Action PreloaderCompleted
        {
            add
            {
                Preloader._PreloaderCompleted += value;
            }
            remove
            {
                Preloader._PreloaderCompleted -= value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether loading completed.
        /// </summary>
        /// <value><c>true</c> if completed; otherwise, <c>false</c>.</value>
        public static bool Completed
        {
            get
            {
                return _Completed;
            }
        }
        private static Camera _UIMainCamera;
        public static Camera UIMainCamera { get { return _UIMainCamera; } private set { _UIMainCamera = value; } }
        /// <summary>
        /// Both this object and the camera outlive the main level load, which would otherwise
        /// destroy them.
        /// </summary>
        private void Awake()
        {
            DontDestroyOnLoad(transform.gameObject);
		    // Throws if MainCamera is not assigned in the inspector.
		    DontDestroyOnLoad(MainCamera.transform.gameObject);

            Preloader.UIMainCamera = MainCamera;

            this._AudioSource = GetComponent<AudioSource>();
            this._UIContainer = GetComponent<UIContainer>();
            // The logo fills the screen at startup; the same image later shows the cover.
            this._UIContainer.AddChild(this._UIImage = new Image(null)
            { HAlign = HorizontalAlignment.Center, VAlign = VerticalAlignment.Center, Texture = Logo, Width = Screen.width, Height = Screen.height });

            this._AudioSource.clip = LogoSound;
            this._AudioSource.playOnAwake = false;
            this._AudioSource.loop = false;
        }

        /// <summary>
        /// The editor skips the logo sound and its wait and only runs the load sequence.
        /// </summary>
        private void Start()
        {
            if (Application.isEditor)
            {
                StartCoroutine(PreloaderLogicEditor());
            }
            else
            {
            this._AudioSource.Play();
            Debug.Log(_AudioSource.isPlaying);
            // The logo stays up for the clip length plus 0.2 seconds, e.g. a 2 second clip gives
            // 2.2 seconds.
            _TimeToStop = Time.time + LogoSound.length + 0.2f;
            // String concatenation appends "0.2" as text rather than adding it, so the logged
            // value is not the sum.
            Debug.Log("Setting StopTIme to t+ " + LogoSound.length + 0.2f);

                 //  continue loading

                StartCoroutine(PreloaderLogic());

            }
        }

        private IEnumerator PreloaderLogicEditor()
        {
            // follows the same logic as the asynchronous version using the user-specified background

            MainCamera.backgroundColor = Color.black;

            // Only 960 and 1136 wide screens get a splash cover; any other width keeps the
            // assigned Cover.
            if (Screen.width == 960)
                Cover = Resources.Load("UI/Backgrounds/bg_splashscreen_960") as Texture2D;
            else if (Screen.width == 1136)
                Cover = Resources.Load("UI/Backgrounds/bg_splashscreen_1136") as Texture2D;

            this._UIImage.Texture = Cover;

            yield return Application.LoadLevelAsync(MAIN_LEVEL); // force the change-over asynchronously

            foreach (object i in MenuBackground.Instance.Load())
                yield return i;

            // the background as completed loading, remove the preloader

            Preloader._Completed = true;
            // remove the image

            MainCamera.backgroundColor = new Color(49f / 255f, 77f / 255f, 121f / 255f, 5f / 255f); ;
	        MainCamera.clearFlags = CameraClearFlags.Skybox; //  prevent the overlapping of the 2 cameras

            // Copied to a local so the handlers run as they were at this point even if one
            // unsubscribes.
            Action action = Preloader._PreloaderCompleted;
            if (action != null)
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex, this);
                }
            }

            // Each queued action runs in its own try so one failure does not stop the rest or the
            // cleanup.
            while (Preloader._PreloadCompleteActions.Count > 0)
            {
                try
                {
                    // run the actions
                    Preloader._PreloadCompleteActions.Dequeue()();
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex, this);
                }
            }

            this._UIImage.Dispose();
            Destroy(this.transform.gameObject);
        }

        /// <summary>
        /// Sets a callback to authentication
        /// </summary>
        public void authenticated (bool authenticated)
        {
            Achievements.AchievementManager.Instance.ProcessAuthentication (authenticated);
        }

        //  handles the preloading time and logic, this is done outside in a coroutine particularly
        //  because the backgrounds might require XML preloaded images that require XML configuration to be looded asynchronously
        private IEnumerator PreloaderLogic()
        {
            //  load the main scene as is, show splash and respective background
            Debug.Log("Starting PreloaderLogic");
            // The main level starts loading while the logo plays, so the wait overlaps the load.
            AsyncOperation aop = Application.LoadLevelAsync(MAIN_LEVEL); // make a secure change
			Debug.Log("Main Level Loaded");
            // A negative wait, when the load call took longer than the sound, yields only one
            // frame.
            yield return new WaitForSeconds (_TimeToStop - Time.time);
            
			Debug.Log("Audio Source STopped" );
            _AudioSource.Stop(); // stops the logo sound 
            Debug.Log("Trying to Show Cover");
            if (Screen.width == 960)
                Cover = Resources.Load("UI/Backgrounds/bg_splashscreen_960") as Texture2D ;
            else if (Screen.width == 1136)
                Cover = Resources.Load("UI/Backgrounds/bg_splashscreen_1136") as Texture2D;

            this._UIImage.Texture = Cover;
            Debug.Log("Cover Asigned");
	        this.MainCamera.backgroundColor = Color.black;
            //  show the current background for a few seconds so that the player gets used to this
            yield return new WaitForSeconds(CoverShowTime);

            // Waiting on the operation again is skipped when the level finished during the cover
            // time.
            if (!aop.isDone)
                yield return aop;
			
			#region Custom Loading
			
            Debug.Log("Menu has been loaded, load background now");
            
			// the game objects have been loaded, load the backgrounds!!

            foreach (object i in MenuBackground.Instance.Load())
                yield return i;

            // the background as completed loading, remove the preloader
            Preloader._Completed = true;
            // remove the image

            this.MainCamera.backgroundColor = new Color(49f / 255f, 77f / 255f, 121f / 255f, 5f / 255f);
            this.MainCamera.clearFlags = CameraClearFlags.Skybox; //  prevent the overlapping of the 2 cameras
            Debug.Log("Background loading completed");
            Action action = Preloader._PreloaderCompleted;
            if (action != null)
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex, this);
                }
            }

            while (Preloader._PreloadCompleteActions.Count > 0)
            {
                try
                {
                    // run the actions
                    Preloader._PreloadCompleteActions.Dequeue()();
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex, this);
                }
            }

			#endregion
				
            // Sign in only after all completion work, and before this object is destroyed; the
            // result goes to authenticated.
            Social.localUser.Authenticate (authenticated);

            // The coroutine ends with its own object destroyed, so nothing may follow these lines.
            this._UIImage.Dispose();
            Destroy(this.transform.gameObject);
        }

        /// <summary>
        /// Invoke an action on Completetion, just like when calling <see cref="Lanvovio.Mobile.UIContext.Invoke"/>
        /// This class uses a similar static function that can be called on the editor before UIContext is instantiated
        /// </summary>
        /// <param name="action"> The action to be invoked </param>
        public static void Invoke(Action action)
        {
            // Once loading finished, actions run at once on the caller; before that they wait in
            // the queue, in order.
            if (Preloader._Completed)
                action();
            else
                Preloader._PreloadCompleteActions.Enqueue(action);
        }

        /// <summary>
        /// Determines whether this instance is I phone5.
        /// </summary>
        /// <returns><c>true</c> if this instance is I phone5; otherwise, <c>false</c>.</returns>
        public static bool IsIPhone5()
        {
            // Matches only landscape 1136 by 640; a portrait screen of the same device does not
            // match.
            return (Screen.width == 1136) && (Screen.height == 640);
        }

        public static bool IsIPhone4S()
        {
            return (Screen.width == 960) && (Screen.height == 640);
        }
    }
}
