/*
 * Smell sense for one NPC. Awake scales the perimeter visual and finds the nose collider among
 * this NPC's children, the scene's WindObject and the player among Foes. Each Update runs only
 * when the base class's ItsTimeToUseSense allows it. It then shows or hides the perimeter visual
 * and, when a WindObject was found, checks every foe inside ActualSmellDistance. A foe is reported
 * to the ISmellSenseCallback on this object's WaypointAbility when a ray cast from the player
 * along its evaporation particles' forward axis crosses the nose collider. FoeInDistanceOfCount is
 * static, so all instances update one shared counter.
 */
using System.Collections.Generic;
using UnityEngine;
using Evolution.IndianHunter.World;
using Evolution.IndianHunter.Character.Player;

namespace Evolution.IndianHunter.Character.NPC
{
    public class NPCSmellSense : NPCSenseBase
    {
        #region Gameplay Properties

        /// <summary>
        /// Name of the child transform under a character that is used both to aim and to read the
        /// evaporation direction.
        /// </summary>
        public const string EVAPORATE_PARTICLES_OBJECT_NAME = "EvaporateParticles";

        /// <summary>
        /// Base radius in world units before the difficulty multiplier is applied.
        /// </summary>
        public float NPCSmellDistance = 25f;

        /// <summary>
        /// smell distance is adapted by nasal sensitivity
        /// </summary>
        public float ActualSmellDistance
        {
            get
            {
                // For example, a base of 25 with a SmellSense multiplier of 0.8 gives 20.
                return NPCSmellDistance * Difficulty.Chosen.SmellSense;
            }
        }

		/// <summary>
		/// Iterated in Awake and on every smell check without a null check on the list itself, so
		/// it must be assigned before Awake. Null entries are skipped.
		/// </summary>
		public List<GameObject> Foes;

        #endregion

        #region Visual Properties

        public GameObject SmellSensePerimeterVisual;

        /// <summary>
        /// Set on every NPCSmellSense in the scene by VisualizeSensesBehaviour.
        /// </summary>
        public bool VisualizeSense = false;
        /// <summary>
        /// Incremented when a perimeter is shown and decremented when it is hidden by the distance
        /// and visibility check.
        /// </summary>
        public static int FoeInDistanceOfCount = 0;
        #endregion

        /// <summary>
        /// The player entry of Foes, used to measure display distance for the perimeter visual.
        /// </summary>
        private GameObject _PlayerFoe;

        #region Implementation of IVisualizable

        public override void DestroyVisuals()
        {
            Destroy(SmellSensePerimeterVisual);
        }

        #endregion

        /// <summary>
        /// Adapt the perimeter visual to the actual smell distance parameter
        /// </summary>
        private void _AdaptSmellSensePerimeter()
        {
            if (SmellSensePerimeterVisual != null)
            {
                // The visual is scaled to the diameter on x and z, and its height is kept. A
                // radius of 25 gives a scale of 50.
                SmellSensePerimeterVisual.transform.localScale = new Vector3(ActualSmellDistance * 2, SmellSensePerimeterVisual.transform.localScale.y, ActualSmellDistance * 2);
            }
        }

        /// <summary>
        /// Stays null when the scene has no object named "WindObject". _Smell then does nothing.
        /// </summary>
        private WindObject _TheWindObject = null;

        /// <summary>
        /// Find the game object named "WindObject" and save it's WindObject behaviour.
        /// </summary>
        private void _FindWindObject()
        {
            GameObject theWindObject = GameObject.Find("WindObject");
            if (theWindObject != null)
            {
                _TheWindObject = theWindObject.GetComponent<WindObject>();
            }
        }

        /// <summary>
        /// find the player object that's having the PlayerCharacter component
        /// </summary>
        private void _FindPlayerObject()
        {
            // Takes the first foe carrying PlayerCharacter. When none does, _PlayerCharater stays
            // null and the evaporation check always returns false.
            foreach (GameObject foe in Foes)
            {
                if (foe != null)
                {
                    if (foe.GetComponent<PlayerCharacter>())
                    {
                        _PlayerCharater = foe;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Reused buffer. Each call clears it, so a returned list is valid only until the next
        /// call.
        /// </summary>
        private List<GameObject> _FoesInSmellDistance = new List<GameObject>();

        /// <summary>
        /// returns all foes in smell distance
        /// </summary>
        private List<GameObject> _GetFoesInSmellDistance()
        {
            _FoesInSmellDistance.Clear();
            foreach (GameObject foe in Foes)
            {
                if (foe != null)
                {
                    Vector3 theFoePos = foe.transform.position;
                    // The comparison is strict, so a foe at exactly the smell distance is not
                    // included. Distance is measured in full 3D.
                    if (Vector3.Distance(theFoePos, this.gameObject.transform.position) < ActualSmellDistance)
                    {
                        _FoesInSmellDistance.Add(foe);
                    }
                }
            }
            return _FoesInSmellDistance;
        }

        /// <summary>
        /// adapt the evaporate particles angle to the current evaporation state
        /// </summary>
        /// <param name="foe"></param>
        private void _AdaptEvaporateParticlesAngle(GameObject foe)
        {
            if (_IsPlayerEvaporating)
            {
                Transform evaporateParticlesObjectsTransform = foe.transform.Find(EVAPORATE_PARTICLES_OBJECT_NAME);
                if (evaporateParticlesObjectsTransform != null)
                {
                    // Points the particles opposite to the wind. A wind direction of 270 gives
                    // (270 + 180) % 360 = 90.
                    evaporateParticlesObjectsTransform.rotation = Quaternion.Euler(0, (WindObject.GetWindDirection() + 180) % 360, 0);
                }
            }
        }

        private bool _IsPlayerEvaporating = false;
        private GameObject _PlayerCharater = null;
        private GameObject _NosePlane = null;

        /// <summary>
        /// returns true if the player's evaporation reaches the nose plane (meaning that the NPC smells the player evaporation).
        /// </summary>
        /// <returns></returns>
        private bool _SmellPlayerEvaporation()
        {
            bool doesPlayerSmellEvaporation = false;
            // Without a player or a nose collider, the result stays false.
            if(_PlayerCharater != null && _NosePlane != null)
            {
                Transform evaporateParticlesObjectsTransform = _PlayerCharater.transform.Find(EVAPORATE_PARTICLES_OBJECT_NAME);
                Vector3 evaporateDirection = Vector3.zero;
                if(evaporateParticlesObjectsTransform != null)
                {
                    evaporateDirection = evaporateParticlesObjectsTransform.transform.forward;
                }
                // RaycastAll returns every collider along the ray, so a hit on the nose counts
                // even when other colliders lie in front of it. The ray length is the NPC's smell
                // distance, starting from the player's position.
                RaycastHit[] hitObjects = Physics.RaycastAll(_PlayerCharater.gameObject.transform.position, evaporateDirection, ActualSmellDistance);
                for(int iHitObject = 0; iHitObject < hitObjects.Length; iHitObject++)
                {
                    RaycastHit theHit = hitObjects[iHitObject];
                    if(theHit.collider.gameObject == _NosePlane)
                    {
                        doesPlayerSmellEvaporation = true;
                    }
                }
            }
            return doesPlayerSmellEvaporation;
        }

        /// <summary>
        /// Find the nose plane.
        /// </summary>
        private void _FindNosePlane()
        {
            // Looked up by name among this NPC's own children, so each NPC uses its own nose.
            foreach (Transform child in GetComponentsInChildren<Transform>(true))
            {
                // The search passes true, so inactive children are searched too.
                // GetComponentsInChildren also includes this object's own transform. The first
                // match wins.
                if (child.name == "SmellSenseNoseCollider")
                {
                    _NosePlane = child.gameObject;
                    break;
                }
            }
        }

        /// <summary>
        /// Main Loop and game logic of the behaviour.
        /// </summary>
        private void _Smell()
        {
            // The wind object is not read here, but its presence gates the whole smell check.
            if(_TheWindObject != null)
            {
                List<GameObject> foesInSmellDistance = _GetFoesInSmellDistance();
                foreach (GameObject foe in foesInSmellDistance)
                {
                    if (foe != null)
                    {
                        // The ray test depends on the player and nose, not on the foe. When it
                        // passes, every foe in range is reported in turn.
                        if (_SmellPlayerEvaporation())
                        {
                            // If this object has no WaypointAbility, or it does not implement
                            // ISmellSenseCallback, no one is notified.
                            ISmellSenseCallback smellCallback = GetComponent<WaypointAbility>() as ISmellSenseCallback;
                            if (smellCallback != null)
                            {
                                smellCallback.HasSmelled(foe);
                            }
                        }
                    }
                }
            }
        }

        private void _UpdateSenseVisual()
        {
            if (SmellSensePerimeterVisual != null)
            {
                if (VisualizeSense)
                {
                    // The perimeter is shown only while the player is within DisplayDistance and
                    // VisButton.Visible holds. Otherwise it is hidden.
                    if (Vector3.Distance(transform.position, _PlayerFoe.transform.position) < DisplayDistance && VisButton.Visible)
                    {
                        // The counter changes only on a visibility transition, so staying visible
                        // over several frames counts once.
                        if (!SmellSensePerimeterVisual.active)
                        {
                            FoeInDistanceOfCount++;
                            SmellSensePerimeterVisual.SetActiveRecursively(true);
                        }
                    }
                    else
                    {
                        if (SmellSensePerimeterVisual.active)
                        {
                            FoeInDistanceOfCount--;
                            SmellSensePerimeterVisual.SetActiveRecursively(false);
                        }
                    }
                }
                else
                {
                    if (SmellSensePerimeterVisual.active) SmellSensePerimeterVisual.SetActiveRecursively(false);
                }
            }
        }

        protected override void Awake()
        {
            // The base class runs its setup before this sense resolves its references.
            base.Awake();
            // solve the things that may be adjusted through the graphical actor componemt
            _AdaptSmellSensePerimeter();
            _FindNosePlane();
            _FindWindObject();
            _FindPlayerObject();
            // This loop keeps the last PlayerCharacter foe, while _FindPlayerObject keeps the
            // first. With a single player both refer to the same object.
            foreach(GameObject foe in Foes)
            {
                if(foe != null && foe.GetComponent<PlayerCharacter>() != null)
                {
                    _PlayerFoe = foe;
                }
            }
        }

        private void Update()
        {
            // Both the visual update and the smell check are throttled by the base class's timing.
            if (ItsTimeToUseSense())
            {
                _UpdateSenseVisual();
                _Smell();
            }
        }
    }
}
