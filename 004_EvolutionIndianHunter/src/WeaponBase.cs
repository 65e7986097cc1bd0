/*
 * Drives a thrown weapon from release to landing. Start gives the rigidbody a slightly randomized
 * forward impulse and a sideways wind force, and FixedUpdate keeps it facing along its velocity
 * and keeps adding wind until it lands. OnCollisionEnter then decides what the hit means: a ground
 * hit turns the weapon into a pickup and strips its flight parts through DestroyWeaponComponents,
 * and a Humans or Horses hit destroys it. The throw camera is handed back through
 * ResetCameraAndShowThrowDistance, unless WeaponLeftArea has already released it at the level
 * border.
 */
using Evolution.IndianHunter;
using Evolution.IndianHunter.World;
using Evolution.IndianHunter.World.Weapons;
using UnityEngine;
using Evolution.IndianHunter.AI;
using Evolution.IndianHunter.Character.Player;

/// <summary>
/// A base base of a thrown Weapon (throw, targeting)
/// </summary>
public class WeaponBase : MonoBehaviour {

    public delegate bool GameObjectHitDelegate(GameObject by, GameObject which, Vector3 point, Vector3 direction);

    /// <summary>
    /// Static, so every handler added through ObjectHit hears hits from all weapons, not only one
    /// instance.
    /// </summary>
    protected static GameObjectHitDelegate _GameObjectHitDelegate = null;
    public static event GameObjectHitDelegate ObjectHit
    {
        add { _GameObjectHitDelegate += value; }
        remove { _GameObjectHitDelegate -= value; }
    }
    
    public static float Speed = 20f;
    /// <summary>
    /// Copies the static Speed when the instance is created; subclass constructors may overwrite it
    /// before Start uses it for the impulse.
    /// </summary>
    protected float _Speed = Speed;
    protected bool _HasLanded = false;
    protected Vector3 _WindEffect = Vector3.zero;
    public Evolution.IndianHunter.WeaponStats Stats;
    protected float _WindEffectStrength = 5f;

    public virtual float DamageMultiplier { get { return Stats.damage; } }

    public float GetWindEffectStrength { get { return _WindEffectStrength; } }

    protected Vector3 _throwStartPosition;
    /// <summary>
    /// Calls the hit handlers once per contact point, each time with the weapon's current velocity
    /// as the direction; it calls nothing when no handler is registered.
    /// </summary>
    protected void _TellCollsionInfos(Collision theCollision)
    {
        Debug.LogError("WeaponBase::_TellCollsionInfos>> " + gameObject.name + " was hit by " + theCollision.gameObject.name);
        foreach (ContactPoint contact in theCollision.contacts)
        {
            if (_GameObjectHitDelegate != null)
            {
                Debug.Log("this.gameObject.name: " + gameObject.name);
                _GameObjectHitDelegate(gameObject, theCollision.gameObject, (contact.point), rigidbody.velocity);
            }
        }
    }
	
	protected static bool IsNPCBaseWithBodyPartsOrFish(GameObject theObject){
		bool retVal = false;
		if (theObject != null &&  (theObject.GetComponent<NPCBaseWithBodyParts>() != null ||
			                		theObject.GetComponent<FishAI>() != null)){
			
			retVal = true;
		}
		return retVal;
	}
	#region Monobehaviour

    /// <summary>
    /// Set once the weapon has crossed the level border.
    /// </summary>
    protected bool _leftArea = false;

    /// <summary>
    /// A very small random value to randomize the throw target.
    /// </summary>
    protected float _randomValue = 0.02f;
    private int _forbiddenWeaponHitObjectLayer = 0;
	void FixedUpdate()
	{
		// Rotate the object in the velocity direction while it still has not landed.
		if (rigidbody != null) {
			// The 0.1 speed floor keeps LookRotation from getting a near-zero vector, which has no
			// usable direction.
			if (!_HasLanded && rigidbody.velocity.magnitude > .1f) {
				transform.rotation = Quaternion.LookRotation(rigidbody.velocity);
			}
		
			if (!_HasLanded) {
				rigidbody.AddForce(_WindEffect, ForceMode.Force);
			}
		
			// Destroy this gameobject if it is too deep
			if (transform.position.y < -40f) {
				Destroy(this.gameObject);
			}
		}
	}

    void Start()
    {
        _forbiddenWeaponHitObjectLayer = LayerMask.NameToLayer("NPCWithColliders");
        // Radians of the weapon's yaw minus the wind angle. Example: yaw 90 and wind angle 0 give
        // sin(pi/2) = 1 below, so the whole wind strength times _WindEffectStrength pushes along
        // transform.right; wind along the throw gives 0.
        float _WindAngle = WindObject.GetWindDirection(transform.eulerAngles.y);
        float rndVMin = 1f - _randomValue;
        float rndVMax = 1f + _randomValue;
        
        _WindEffect = transform.right * (Mathf.Sin(_WindAngle) * WindObject.GetWindStrength()) * _WindEffectStrength;

        // With _randomValue 0.02, each forward component is scaled on its own by a factor in
        // [0.98, 1.02], which tilts the direction slightly; the impulse adds one more factor in
        // that range.
        Vector3 rndThrowDir = new Vector3(transform.forward.x * UnityEngine.Random.Range(rndVMin, rndVMax),
                                                  transform.forward.y * UnityEngine.Random.Range(rndVMin, rndVMax),
                                                  transform.forward.z * UnityEngine.Random.Range(rndVMin, rndVMax));

        rigidbody.AddForce(rndThrowDir * _Speed * UnityEngine.Random.Range(rndVMin, rndVMax), ForceMode.Impulse);
        rigidbody.AddForce(_WindEffect, ForceMode.Force);

        if (animation != null)
        {
            animation.Play();
        }

        GetComponent<TrailRenderer>().enabled = true;

        _throwStartPosition = transform.position;
        int levelBorderMaskLayer = LayerMask.NameToLayer("LevelBorderMask");
        gameObject.layer = levelBorderMaskLayer;
        
    }

    /// <summary>
    /// Hits on the player or the child character objects are ignored entirely.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        Debug.Log("WeaponBase::OnCollisionEnter>> " + collision.gameObject.name + " was hit by " + gameObject.name);
        if (collision.gameObject.name == "char_child_Riding" || 
            collision.gameObject.name == "char_child" ||
            collision.gameObject.GetComponent<PlayerCharacter>() != null)
        {
            return;
        }
        // A hit on the NPCWithColliders layer that is not tagged Humans or Horses neither destroys
        // nor lands the weapon; it only falls through to the camera reset at the end.
        if (collision.gameObject.layer == _forbiddenWeaponHitObjectLayer ||
            collision.gameObject.tag == "Humans" ||
            collision.gameObject.tag == "Horses")
        {
            Debug.Log("WeaponBase::OnCollisionEnter>> " + this.gameObject.name + " is in forbiddenWeaponHit Layer or Human or Horse");
            bool weaponEntersObject = true;
            if(collision.gameObject.tag == "Humans" ||
               collision.gameObject.tag == "Horses")
            {                
                Destroy(this.gameObject);
                weaponEntersObject = false;
            }

            if(!weaponEntersObject)
            {
	            StateManager.CurrentPlayerCharacter.Camera.GetComponent<CameraController>().setThrowCameraTarget(null, 0f);	
	            return;
            }
        }
        else
        {
            
			Debug.Log("WeaponBase::OnCollisionEnter>> " + this.gameObject.name + " hit the ground?");
			if(audio != null) {
				audio.volume = UnityEngine.Random.Range(0.7f, 1f)*StateManager.EffectsVolume;				
				audio.pitch = UnityEngine.Random.Range(0.8f, 1.2f);
				audio.Play();
			}
			gameObject.AddComponent<PickupItem>();
	        gameObject.AddComponent<WalkByPickupItem>();  
			
			_HasLanded = true;
			
			StopTomahawkAnimation(collision.gameObject.tag);
			// Passing false keeps the collider and ItemTypeInfo on the landed object, while the
			// rigidbody, this script and the renderer are removed.
			DestroyWeaponComponents(false);        
        }
        // Destroy takes effect at the end of the frame, so this still runs after
        // DestroyWeaponComponents. Once the weapon has crossed the border, WeaponLeftArea owns the
        // camera and no distance is shown.
        if(!_leftArea)
        {
	        ResetCameraAndShowThrowDistance();    
        }        
        
    }
    /// <summary>
    /// Rewinds every animation state to time 0 and samples it, so the pose snaps back before
    /// stopping. It then adds a random angle to the x rotation of the child named Object: 130 to
    /// 150 degrees by default, or 170 to 190 for the LevelGround tag.
    /// </summary>
    public void StopTomahawkAnimation(string hitObjectName = "")
    {

        if (animation != null)
        {
	        foreach (AnimationState ac in animation)
	        {
		        ac.time = 0;
	        }
	        animation.Sample();
	        animation.Stop();            
	        
	        foreach (Transform objectTransform in transform)
	        {
		        // Only a child whose local x angle is still exactly 0 is turned, so one already
		        // rotated is left alone.
		        if(objectTransform.name == "Object" && objectTransform.localEulerAngles.x == 0f)
		        {
				float randHelper = 140f;
				if(hitObjectName == "LevelGround")
				{
					randHelper = 180f;
				}
				objectTransform.localEulerAngles = new Vector3(objectTransform.localEulerAngles.x + UnityEngine.Random.Range(randHelper - 10f, randHelper + 10), 
																objectTransform.localEulerAngles.y,
																objectTransform.localEulerAngles.z);
	        }       
		}
	}
    }
    public void ResetCameraAndShowThrowDistance()
    {
        float throwDistance = Vector3.Distance(_throwStartPosition, transform.position);

        StateManager.CurrentPlayerCharacter.Camera.GetComponent<CameraController>().setThrowCameraTarget(null, 0f);
        StateManager.SetThrowDistance((int)throwDistance);    
    }
    /// <summary>
    /// The _leftArea flag makes this act once per weapon and also stops OnCollisionEnter from
    /// resetting the camera later.
    /// </summary>
    public void WeaponLeftArea()
    {
	    if(!_leftArea)
	    {
	        StateManager.CurrentPlayerCharacter.Camera.GetComponent<CameraController>().setReleaseCameraTarget();
	        _leftArea = true;        
	    }        
    }
    
    /// <summary>
    /// Always removes the rigidbody, this script and the renderer and resets the child collider
    /// switcher; the collider and ItemTypeInfo go only when HasHitNPC is true, which is the
    /// default.
    /// </summary>
    public void DestroyWeaponComponents(bool HasHitNPC = true)
    {
        Destroy(rigidbody);
        if (HasHitNPC)
        {
            Destroy(collider);
            Destroy(GetComponent<ItemTypeInfo>());
        }
        
        StopTomahawkAnimation();
        
        WeaponNPCColliderOnOffSwitcher onSwitcher = GetComponentInChildren<WeaponNPCColliderOnOffSwitcher>();
        onSwitcher.ResetAndDestroy();
        
        Destroy(this);
        Destroy(renderer);
            
    }
	#endregion
}
