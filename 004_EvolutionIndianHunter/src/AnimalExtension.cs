using Evolution.IndianHunter;
using Evolution.IndianHunter.Character.NPC;
using UnityEngine;
using System;


public class AnimalExtension:NPCBaseWithBodyParts, ISeeSenseCallback, IHearSenseCallback, ISmellSenseCallback
{
    public string GroupIdentifier;
    public BisonWaypoint HidingPlace    = null;
    protected float _LastNoticeTimeStamp = 0;

    protected bool foeNoticed           = false;

    public GameObject lastNoticedFoe;

    //Events
    private Action _PlayerSensed                = null;
    private Action _GotHit                      = null;

    //Public Events
    /// <summary>called when the animal see, hear a foe or smell something</summary>
    public event Action PlayerSensed { add { _PlayerSensed += value; } remove { _PlayerSensed -= value; } }
    /// <summary>called when the animal was hit by the player</summary>
    public event Action GotHit { add { _GotHit += value; } remove { _GotHit -= value; } }

    //Member parts

    protected NpcCharacter NPCPart   = null;

    /// <summary>Called when the instance is being loaded.</summary>
    protected override void Awake()
    {
        // Set before base.Awake so the base class reads it during its own setup.
        DontBehaveLikeWanted                = true;
        base.Awake();

        AddWaypointsToContainer( WayPointTagName );
        NPCPart     = this.gameObject.GetComponent<NpcCharacter>();
    }

    protected void Update()
    {
        base.Update();
    }

    public void HasSeen( GameObject who )
    {
        lastNoticedFoe                  = who;

        if ( _PlayerSensed != null )
        {
            _PlayerSensed();
        }

        foeNoticed                      = true;
    }

    public void HasHeard( GameObject who )
    {
        // A heard foe only counts while the player is moving; seeing and smelling always count.
        if ( IsPlayerMoving() )
        {
            lastNoticedFoe                      = who;

            if ( _PlayerSensed != null )
            {
                _PlayerSensed();
            }

            foeNoticed                          = true;
        }
    }

    public void HasSmelled( GameObject who )
    {
        lastNoticedFoe                  = who;

        if ( _PlayerSensed != null )
        {
            _PlayerSensed();
        }

        foeNoticed                      = true;
    }

    protected override void DestinationReached( BisonWaypoint theWayPoint )
    {
        //do nothing
    }
    

    //WeaponHit-methodes//////////////////////////////////////////

    /// <summary>Get called when this instance was hit by a weapon.</summary>
    public override bool WeWereHit( GameObject theHitBodyPart, GameObject theCollider, Vector3 thePoint, Vector3 direction )
    {
        // GotHit is raised even when the base ignored the hit inside its one-second window.
        bool result             = base.WeWereHit( theHitBodyPart, theCollider, thePoint, direction );

        if ( _GotHit != null )
            _GotHit();

        return result;
    }

    /// <summary>Apply damage to animal (weapon damage and body part)</summary> 
    ///<param name="theHitBodyPart">the body part of the animal was hit (back, head, leftLeg, rightLeg)</param>
    ///<param name="weapon">the weapon which was used to hit</param>
    protected override void _Wound( GameObject theHitBodyPart, WeaponBase weapon )
    {
        // The arrow stats are read before the base damage is applied and are used by the checks
        // below.
        WeaponStats otherArrow = StateManager.GetWeaponStats( IH_ItemType.WEAPON_Arrow );
        base._Wound( theHitBodyPart, weapon );
        
        if ( _Character.AnimalType == AnimalType.Grizzly || _Character.AnimalType == AnimalType.BlackBear )
        {
            if ( 
                (weapon.Stats.name.Contains( "Bow" ) && otherArrow.name == "Arrow4") || 
                (weapon.Stats.name.Contains( "Bow" ) && otherArrow.name == "Arrow5") || 
                weapon.Stats.name == "Spear10" || 
                weapon.Stats.name == "Tomahawk9")          //shotgun
            {
                Debug.Log( "Shots Fired!" );
                // Takes half of the difficulty-scaled life per hit, e.g. 18 gives 9, with integer
                // division rounding down.
                Lifepoints -= OriginalLifepoints / 2;               //we want to slow down the bear
            }
        }
        else if ( _Character.AnimalType == AnimalType.Bison )
        {
            if (
                weapon.Stats.name == "Spear9" ||
                weapon.Stats.name == "Tomahawk8" ||
                weapon.Stats.name == "Bow9" ||
                weapon.Stats.name == "Bow10" )
            {
                // These weapons kill a bison at once only on chest or head hits.
                if ( CollisionBodyPartsChest.Contains( theHitBodyPart ) ||
                     CollisionBodyPartsHead.Contains( theHitBodyPart ) )
                {
                    Lifepoints = 0;
                }
            }
            // Arrow3 to Arrow5 kill a bison when a bow shot them, as in the bear branch.
            if ( (weapon.Stats.name.Contains( "Bow" ) && (otherArrow.name == "Arrow4" || otherArrow.name == "Arrow5" || otherArrow.name == "Arrow3")) || weapon.Stats.name == "Spear10" || weapon.Stats.name == "Tomahawk9" || weapon.Stats.name == "Tomahawk10")          //shotgun
            {
                Lifepoints  = 0;
            }
        }
    }

}
