/*
 * Gives a hunted animal hit zones, life points and death handling on top of waypoint wandering. A
 * weapon hit enters WeWereHit, which accepts at most one hit per second, parents the weapon to the
 * struck part and calls _Wound. _Wound subtracts damage by zone, records hit and ranking stats,
 * and awards hunt points for the life actually lost. Once Lifepoints is zero or below, Die strips
 * the senses, animation and random sounds, changes the body colliders, raises AnimalDied and calls
 * vultures. Static helpers change colliders on every instance in the scene, and Update swaps the
 * mesh material whenever VisualizeBodyParts changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Evolution.IndianHunter;
using Evolution.IndianHunter.Character.NPC;
using Evolution.IndianHunter.Character;

public class NPCBaseWithBodyParts:WaypointAbility
{
    public GameObject HitSpearPrefab                            = null;                 //is spawned when the player hits an animal
    public bool VisualizeBodyParts                              = false;
    public Material HitZonesMaterial                            = null;
    public AudioClip WeaponHitSound                             = null;
    public List<GameObject> CollisionBodyPartsHead              = null;
    public List<GameObject> CollisionBodyPartsChest             = null;
    public List<GameObject> CollisionBodyPartsRest              = null;
    /// <summary>
    /// Base value before difficulty scaling; Awake multiplies it by the chosen difficulty's
    /// HealthPoints and truncates, so 12 with a factor of 1.5 becomes 18.
    /// </summary>
    public int Lifepoints                                       = 12;
    /// <summary>
    /// Set in Awake to the scaled Lifepoints, so it holds full health after the difficulty factor
    /// is applied.
    /// </summary>
    public int OriginalLifepoints                               = 12;
    /// <summary>
    /// Set by the first _Wound call and never cleared; after that, TurnColliderOn only turns
    /// colliders on, never off.
    /// </summary>
    protected bool _IsWounded                                   = false;
    private float _LastTimeHit                                  = 0.0f;
    private bool _VisualizeBodyPartsOldState                    = false;
    private Material _OriginalMaterial                          = null;
    /// <summary>
    /// Hunt points awarded for each life point removed by a hit.
    /// </summary>
    private int _PointsForTP                                    = 50;

    //Events
    private Action _AnimalDied                                  = null;
    /** <summary>called when the animal dies</summary>          */
    public event Action AnimalDied{ add { _AnimalDied += value; } remove { _AnimalDied -= value; } }

    /// <summary>
    /// All three body part lists must be assigned, because foreach over a null list throws.
    /// </summary>
    public void TurnOnColliders( bool on )
    {
        foreach( GameObject go in CollisionBodyPartsHead )
        {
            TurnColliderOn( on, go );
        }

        foreach( GameObject go in CollisionBodyPartsChest )
        {
            TurnColliderOn( on, go );
        }

        foreach( GameObject go in CollisionBodyPartsRest )
        {
            TurnColliderOn( on, go );
        }
    }

    /// <summary>Used to activate Colliders become active or inactive</summary>
    ///<param name="on">whether collider should turn on or off</param> 
    ///<param name="gameObject">the game object the collider derives from</param>
    private void TurnColliderOn( bool on, GameObject gameObject )
    {
        if ( gameObject != null )
        {
            Collider collider = gameObject.GetComponent<Collider>();
            if ( collider != null )
            {
                // Turning on always applies. Turning off applies only while the animal is
                // unwounded, so a wounded animal keeps its hit zones active.
                if ( on || ( !on && !_IsWounded ) )
                    collider.enabled = on;
            }
        }
    }

    /// <summary>When the animal is dead its hit collider box's must be disabled and collider must be set to trigger</summary> 
    public void SwitchHitCollidersToDeadmode( bool on )
    {
        foreach( GameObject go in CollisionBodyPartsHead )
        {
            SwitchColliderToDeadmode( on, go );
        }

        foreach( GameObject go in CollisionBodyPartsChest )
        {
            SwitchColliderToDeadmode( on, go );
        }

        foreach( GameObject go in CollisionBodyPartsRest )
        {
            SwitchColliderToDeadmode( on, go );
        }
    }

    /// <summary>When the animal is dead its hit collider box's must be disabled and collider must be set to trigger</summary> 
    private void SwitchColliderToDeadmode( bool deadModeOn, GameObject gameObject )
    {
        if ( gameObject != null )
        {
            Collider collider = gameObject.GetComponent<Collider>();
            if ( collider != null )
            {
                // Dead mode on makes the collider non-trigger; dead mode off makes it a trigger.
                collider.isTrigger = !deadModeOn;
            }
        }
    }


    //Protected methods

    protected override GameObject GetLead()
    {
        // No lead object is tracked, so this returns null and FindLead does nothing.
        return null;
    }

    protected override void FindLead()
    {
        //do nothing
    }

        /// <summary>Get next waypoint for the animal</summary>
    protected override BisonWaypoint GetNextWaypointFromHere()
    {
        BisonWaypoint nextWaypoint = null;

        // The next target is a waypoint near the current position, found by the base class.
        nextWaypoint = GetANearWaypointFromHere(this.transform.position);

        return nextWaypoint;

    }

    protected override float GetMinMaxWaypointWaitTime( bool isMin )
    {
        // Both the minimum and the maximum wait are zero, so the animal moves on at once after
        // reaching a waypoint.
        return 0.0f;
    }

    protected override void DestinationReached( BisonWaypoint theWayPoint )
    {
        //do nothing
    }

    public BisonWaypoint GetNextWanderWaypoint()
    {
        // Public entry for callers outside the class to ask for the next wander target.
        return GetNextWaypointFromHere();
    }


    /// <summary>Attach the weapon to the hit body part</summary> 
    protected void _AttachWeaponToNPC( GameObject theWeapon, Quaternion theWeaponsRotation, Vector3 theWeaponsDirection, GameObject theHitBodyPart, Vector3 thePointInLocalSpace )
    {
        //position of weapon stays the same in case of throwing weapon, only save- case not handled
        theWeapon.transform.parent = theHitBodyPart.transform;
    }

    /// <summary>Add the given weapon onto the hit bodypart</summary> 
    protected void _AttachSavedWeaponToNPC( Quaternion theWeaponsRotation, Vector3 theWeaponsDirection, GameObject theHitBodyPart, Vector3 thePointInLocalSpace, bool wasSaved)
    {
        if ( wasSaved )
        {

            // Used only when wasSaved is true: a fresh HitSpearPrefab is created and placed at the
            // stored local hit point, converted back to world space on the body part.
            GameObject theHitSpearPrefab    = Instantiate( HitSpearPrefab ) as GameObject;
            theHitSpearPrefab.transform.position   = theHitBodyPart.transform.localToWorldMatrix.MultiplyPoint( thePointInLocalSpace );
            theHitSpearPrefab.transform.parent      = theHitBodyPart.transform;
            // Local rotation is set after parenting, so the spear points along the saved direction
            // relative to the body part.
            theHitSpearPrefab.transform.localRotation = Quaternion.LookRotation( theWeaponsDirection );
        }
    }

    private void _CallVultureToPosition( Vector3 deadAnimalPosition )
    {
        // Looks the emitter up by name; if it is missing or lacks the component, no vultures
        // appear and Die still finishes.
        GameObject vultureEmitter       = GameObject.Find( "*VultureEmitter" );

        if ( vultureEmitter != null )
        {
            VultureEmitter emitter  = vultureEmitter.GetComponent<VultureEmitter>();
            if ( emitter != null )
            {
                emitter.CreateVulturesForDeadAnimalAt( deadAnimalPosition );
            }
        }
    }

    protected virtual void Die()
    {
        // Position is read before any teardown and is later passed to the vulture emitter.
        Vector3 deadAnimalPosition                  = base.gameObject.transform.position;

        base.gameObject.GetComponent<NpcCharacter>().State                 = CharacterState.Dead;

        Destroy( base.gameObject.GetComponent<Evolution.IndianHunter.World.Items.RandomSoundPlayer>() );
        Destroy( base.gameObject.GetComponent<NPCAnimationController>() );
        // LocalAvoidance must be present on the animal, or this line throws. It is enabled with
        // zero responsibility for the rest of the death sequence.
        base.gameObject.GetComponent<LocalAvoidance>().enabled      = true;

        base.gameObject.GetComponent<LocalAvoidance>().responability        = 0.0f;

        SwitchHitCollidersToDeadmode( true );

        // Each sense's visuals are cleaned up while the component still exists, before the Destroy
        // calls below.
        if ( base.gameObject.GetComponent<NPCSmellSense>() != null )
            base.gameObject.GetComponent<NPCSmellSense>().DestroyVisuals();
        if ( base.gameObject.GetComponent<NPCHearSense>() != null )
            base.gameObject.GetComponent<NPCHearSense>().DestroyVisuals();
        if ( base.gameObject.GetComponent<NPCSeeSense>() != null )
            base.gameObject.GetComponent<NPCSeeSense>().DestroyVisuals();

        Destroy( base.gameObject.GetComponent<NPCSmellSense>() );
        Destroy( base.gameObject.GetComponent<NPCHearSense>() );
        Destroy( base.gameObject.GetComponent<NPCSeeSense>() );

        // Removes only the first CapsuleCollider found on the animal or its children.
        Destroy( base.gameObject.GetComponentInChildren<CapsuleCollider>() );


        // Listeners are notified before the BehaveLikeWanted coroutine stops and before vultures
        // are requested.
        if ( _AnimalDied != null )
        {
            _AnimalDied();
        }

        base.StopCoroutine("BehaveLikeWanted");
        _CallVultureToPosition( deadAnimalPosition );
    }

    /// <summary>Called when the instance is being loaded.</summary>
    protected override void Awake()
    {
        base.Awake();

        Lifepoints = (int)( Lifepoints * Difficulty.Chosen.HealthPoints );
        OriginalLifepoints = Lifepoints;

    }

    /// <summary>Get called when this instance was hit by a weapon.</summary>
    ///<returns>returns false if is called with same hitCollider two times</returns> 
    public virtual bool WeWereHit( GameObject theHitBodyPart, GameObject theCollider, Vector3 thePoint, Vector3 direction )
    {
        bool result = false;

        // Runs before the cooldown check, so every hit body part needs a parent transform.
        GameObject animalGO  = theHitBodyPart.transform.parent.gameObject;

        // Hits less than one second after the last accepted one are ignored and return false. This
        // keeps one throw that touches several zones from counting more than once.
        if ( Time.time - _LastTimeHit > 1.0f )
        {
            result = true;

            _LastTimeHit                = Time.time;

            Vector3 pointInLocalSpace   = theHitBodyPart.transform.worldToLocalMatrix.MultiplyPoint( thePoint );
            // Both the hit point and the direction are mapped into the body part's local space
            // before they reach the attach helper.
            Vector3 dirInLocalSpace     = theHitBodyPart.transform.worldToLocalMatrix.MultiplyPoint(direction);
            
            _AttachWeaponToNPC( theCollider, theCollider.transform.rotation, dirInLocalSpace, theHitBodyPart, pointInLocalSpace );

            Debug.Log( "MÖL# in WeWereHit" );

            // The hitting collider must carry a WeaponBase, because _Wound reads its name, Stats
            // and DamageMultiplier.
            WeaponBase hittedWith       =  theCollider.GetComponent<WeaponBase>();

            // Hitting an object tagged Horses is reported to StateManager as friendly fire; damage
            // is still applied below.
            if ( animalGO != null && animalGO.tag == "Horses" )
            {
                StateManager.SetFriendlyFire( animalGO );
            }
            else
            {
                Debug.Log( "addpoints" );
            }

            // Virtual, so subclasses can add weapon-specific kills after the base damage.
            _Wound(theHitBodyPart, hittedWith );

            if ( WeaponHitSound != null )
            {
                if ( audio != null )
                {
                    audio.clip = WeaponHitSound;
                    if ( audio.enabled ) audio.Play();
                }
            }
            

            // Checked after _Wound, so an instant kill from a special weapon also ends in Die.
            if ( Lifepoints <= 0 )
            {
                Die();
            }
            
        }

        return result;
    }

        /// <summary>Add points to result</summary>
    protected virtual void _AddPoints( int points )
    {
        StateManager.LevelStates.HuntPoints         += points;
    }

    /// <summary>Apply damage to animal depressing body part (weapon damage and body part) and its animal group (all)</summary> 
    protected virtual void _Wound( GameObject theHitBodyPart, WeaponBase weapon )
    {
        _IsWounded  = true;
        int lifePointsBeforeHit     = Lifepoints;

        // Zones are tested head, then chest, then rest, so a part listed in both head and chest
        // counts as head. Damage is 12, 6 or 4 times DamageMultiplier, truncated: a chest hit at
        // 1.5 removes 9.
        if ( CollisionBodyPartsHead.Contains( theHitBodyPart ) )
        {
            Lifepoints              -= (int)( 12 * weapon.DamageMultiplier );       //Dealt 12 damage in head
            // The last three arguments flag which zone was hit: head, chest or rest.
            Extensions.UpdateWeaponHitCount( StateManager.PlayerData.WeaponSaveList, (int)Evolution.IAP.IAPIdentifierDataMapper.getWeaponIdentifierFromWeaponIdentifier( weapon.name ), 1, 0, 0 );

        }
        else if ( CollisionBodyPartsChest.Contains( theHitBodyPart ) )
        {
            Lifepoints              -= (int)( 6 * weapon.DamageMultiplier );       //6 damage in chest-zone
            Extensions.UpdateWeaponHitCount( StateManager.PlayerData.WeaponSaveList, (int)Evolution.IAP.IAPIdentifierDataMapper.getWeaponIdentifierFromWeaponIdentifier( weapon.name ), 0, 1, 0 );
        }
        else
        {
            Lifepoints              -= (int)( 4 * weapon.DamageMultiplier );       //4 damage in other zone    
            Extensions.UpdateWeaponHitCount( StateManager.PlayerData.WeaponSaveList, (int)Evolution.IAP.IAPIdentifierDataMapper.getWeaponIdentifierFromWeaponIdentifier( weapon.name ), 0, 0, 1 );
        }

        // Ranking data is updated on every accepted hit, keyed by weapon, level and animal type.
        Extensions.UpdateList( StateManager.PlayerData.RankingHuntData, (int)Evolution.IAP.IAPIdentifierDataMapper.getWeaponIdentifierFromWeaponIdentifier( weapon.name ), (int)StateManager.LevelStates.Level.LevelID, (int)_Character.AnimalType );

        WeaponStats        otherArrow      =  StateManager.GetWeaponStats( IH_ItemType.WEAPON_Arrow );        

        // A bow while the current arrow stats are named Arrow5, or Tomahawk10, kills outright
        // whatever zone was hit.
        if ( ( weapon.Stats.name.Contains( "Bow" ) && otherArrow.name == "Arrow5" ) || weapon.Stats.name == "Tomahawk10" )          //shotgun
        {
            Lifepoints  = 0;
        }

        // Negative life is clamped to zero so overkill earns no points. At 4 life, a head hit with
        // multiplier 1 gives 4 minus 12, which is -8, clamped to 0, so the award is 4 times 50,
        // which is 200.
        int correctLifePoints               = ( Lifepoints >= 0 ) ? Lifepoints : 0;

        int pointsFromHit                   = lifePointsBeforeHit - correctLifePoints;

        Debug.Log( correctLifePoints + "," + lifePointsBeforeHit + "," + Lifepoints + "," + pointsFromHit );

        // A chest hit with multiplier 1.5 on a full 12 leaves 3, which awards 9 times 50, which is
        // 450.
        _AddPoints( pointsFromHit * _PointsForTP );
    }

    /// <summary>Make different metarial</summary>
    private void _VisualizeBodyParts()
    {
        SkinnedMeshRenderer meshRenderer    = base.gameObject.GetComponentInChildren<SkinnedMeshRenderer>();

        if ( meshRenderer != null && HitZonesMaterial != null )
        {
            if ( VisualizeBodyParts )
            {
                // The current material is saved so that turning visualization off can restore it.
                _OriginalMaterial = meshRenderer.material;
                meshRenderer.material = HitZonesMaterial;
            }
            else
            {
                meshRenderer.material = _OriginalMaterial;
            }
        }
    }

    /// <summary>Switch all body parts on/off</summary> 
    public static void SwitchAllBodyPartCharacterControllerOnOff( bool isOn )
    {
        // Scans every NPCBaseWithBodyParts in the scene; setting detectCollisions changes only
        // whether other objects collide with each CharacterController.
        NPCBaseWithBodyParts[]          objs      = FindObjectsOfType( typeof ( NPCBaseWithBodyParts ) ) as NPCBaseWithBodyParts[];

        if ( objs != null )
        {
            foreach ( NPCBaseWithBodyParts thisObj in objs )
            {
                if ( thisObj != null )
                {
                    CharacterController charController   = thisObj.GetComponent<CharacterController>();
                    if ( charController != null )
                    {
                        charController.detectCollisions = isOn;
                    }
                }
            }
        }
    }

    /// <summary>Turn all Collider on and off</summary> 
    public static void TurnOnAllColliders( bool on )
    {
        // Applies TurnOnColliders to every instance, so the wounded rule in TurnColliderOn applies
        // to each animal separately.
        NPCBaseWithBodyParts[] objs      = FindObjectsOfType( typeof( NPCBaseWithBodyParts ) ) as NPCBaseWithBodyParts[];

        if ( objs != null )
        {
            foreach ( NPCBaseWithBodyParts thisObj in objs )
            {
                if ( thisObj != null )
                {
                    thisObj.TurnOnColliders( on );
                }
            }
        }
    }


    /// <summary>
    /// If several parts share the name, the last match wins; if there is no match or the list is
    /// null, the result is null.
    /// </summary>
    protected static GameObject _FindBodyPart( string name, List<GameObject> theContainer )
    {
        GameObject result           = null;

        if ( theContainer != null )
        {
            foreach ( GameObject go in theContainer )
            {
                if ( go != null && go.name == name )
                {
                    result              = go;
                }
            }
        }

        return result;
    }

    //MonoBehaviour

    protected virtual void Update()
    {
        // The swap runs only when the flag changes. The old state starts false, so a flag set to
        // true in the inspector takes effect on the first frame.
        if ( VisualizeBodyParts != _VisualizeBodyPartsOldState )
        {
            _VisualizeBodyParts();
            _VisualizeBodyPartsOldState     = VisualizeBodyParts;
        }
    }


}
