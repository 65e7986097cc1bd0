/*
 * Moves a fish from waypoint to waypoint until it is hit, then lets it sink until it touches the
 * ground layer. Start gathers waypoints from under a named scene object and gives the fish a
 * trigger collider and a kinematic rigidbody. On each frame, Update then does one of four things:
 * steer toward the current waypoint, wait there, run a jump, or sink. The next waypoint is picked
 * at random, moving away from the current one when the first pick lands on it. WeWereHit sets the
 * shared _Dead flag, which switches Update from swimming to sinking, and OnTriggerEnter ends the
 * sinking by setting _HitGround.
 */
using UnityEngine;
using System.Collections.Generic;

//@COMPONENT(Level3Extension)
namespace Evolution.IndianHunter.AI{
//@PROPERTY @TYPE(PathList) @ITEM_TYPE(FishWaypoint)
public class FishAI : MonoBehaviour
{
	#region public properties
	//@PROPERTY
	public string    FishWaypointsParentObjName = "";
	//@PROPERTY @RANGE_FLOAT[0.2;5.0]
	public float    TravelSpeed = 0.3f;
	//@PROPERTY
	public float DeadFallSpeed = 0.03f;
	//@PROPERTY @RelativeTo(GameObject)
	public Transform StreamFloatsTowards;

	//@PROPERTY
	public string StreamsGroundLAYERName = "T4MObj";

	//@PROPERTY @ReferenceTo(GameObject.FindGameObject(ExtFish/FishRessources).PrefabPooler.PrefabPoolerList.$ResourceName$.Resource)
	public GameObject HitSpearPrefab = null;
	
	//@PROPERTY @Group(VisualizeBodyParts)
	public bool VisualizeBodyParts = false;
	//@PROPERTY @Group(VisualizeBodyParts)
	//@DEPENDEND_ON: VisualizeBodyParts == true
	public Material HitZonesMaterial = null;
	
	//@INTERFACE
	public void FetchFishWaypointsAfterObjectName(string fishPointsGroupName){
		// Appends every FishWaypoint found on the named object and its active children without
		// clearing first, so fetching the same group twice lists each waypoint twice. A missing
		// group leaves the list unchanged.
		FishWaypoint lFishWaypoint;
		GameObject lWaypointGroup = GameObject.Find( fishPointsGroupName);
		if (lWaypointGroup == null){
			return;
		}
		FishWaypoint[] lWaypointResults = lWaypointGroup.GetComponentsInChildren<FishWaypoint>();
	
		for (int i = 0; i < lWaypointResults.Length; i++){
			lFishWaypoint = lWaypointResults[i];
			if (lFishWaypoint != null){
				_Waypoints.Add(lFishWaypoint);
			}
		}	
	}
	
	//@INTERFACE
	public void ClearFishWaypoints(){
		_Waypoints.Clear();
	}
	#endregion
		
	#region private properties
	private int _RndWaypoint = 0;
	private bool _VisualizeBodyPartsOldState = false;
	/// <summary>
	/// 0 means not jumping, 1 means rising toward JumpOut, and 2 means moving to JumpIn. While it
	/// is nonzero, MoveLikeAlive hands every frame to PerformJump.
	/// </summary>
	private int _JumpState = 0;
	/// <summary>
	/// Zero also means the fish arrived at its waypoint this frame, which lets the arrival branch
	/// in MoveLikeAlive run only once per stop.
	/// </summary>
	private float _CurStayedTime = 0.0f;
	private float _CurTravelSpeed = 0.0f;
	
	private List<FishWaypoint> _Waypoints = new List<FishWaypoint>();
	private Animation _AnimationComponent;
	private FishWaypoint _CurWaypoint;
	/// <summary>
	/// Fish position captured when a jump starts; JumpOut and JumpIn are offsets from this point,
	/// not from the waypoint.
	/// </summary>
	private Vector3 _BeforeJumpV3;
	
	private Material _OriginalMaterial = null;
	
	private bool _Dead = false;
	//@CONSTANTS
	private bool _HitGround = false;
	
	private float _LastTimeHit = 0.0f;
	#endregion
	
	#region getter / setter
	//@DESIGNER_COPY @TYPE _Dead
	public Collider HitCollider;
	#endregion
	
	#region Monobehaviour lifecycle methods
	void Start(){
		if (gameObject.animation)
		{
			_AnimationComponent = gameObject.animation;	
		}
		else
		{
			Debug.LogError(string.Format("fish {0} has no animation component!", gameObject.name));
		}
		
		if (FishWaypointsParentObjName != null && FishWaypointsParentObjName != ""){
			FetchFishWaypointsAfterObjectName(FishWaypointsParentObjName);
			_CurWaypoint = GetNextWaypoint();
		}
		
		// Falls back to the fish's own collider when none is assigned in the inspector.
		if (HitCollider == null && transform.collider != null)
		{
		    HitCollider = transform.collider;	
		}
			
		//Make sure that the collider is a trigger so it won't hit the char.
		HitCollider.isTrigger = true;
		
		//Activate the hit detection
		gameObject.AddComponent(typeof(BodyPartHitDetector));
		//We need a rigidbody to have OnTriggerEnter() called
		gameObject.AddComponent(typeof(Rigidbody));
		// Kinematic and without gravity, so the rigidbody only makes trigger callbacks fire and
		// never moves the fish through physics.
		gameObject.rigidbody.isKinematic = true;
		gameObject.rigidbody.useGravity = false;

	}
	
	void Update(){
		
		if (!_Dead)
		{
			// Without a waypoint group name, a living fish never picks a waypoint and stays where
			// it is.
			if (FishWaypointsParentObjName != null && FishWaypointsParentObjName != "" ){
					
				if (_CurWaypoint == null)
				{
					_CurWaypoint = GetNextWaypoint();
				}
				MoveLikeAlive();
			}
		}
		else if (_Dead && ! _HitGround)
		{	
			//Stop swimming!
			animation.Stop();
			// Sinking continues each frame until OnTriggerEnter reports ground contact.
			MoveLikeDead();	
		}
	}
		
	// @DESIGNER_COPY *START*
	void OnTriggerEnter (Collider collider){	
		// Ground contact counts only after death, and only for colliders on the layer named by
		// StreamsGroundLAYERName. At that point the rigidbody used for trigger detection is
		// removed.
		if (_Dead &&
			collider.gameObject.layer == LayerMask.NameToLayer(StreamsGroundLAYERName)) {
			Debug.Log("FishAI::OnTriggerEnter>> _HitGround set to true!");
			_HitGround = true;
			//Destroy the rigidbody we gave it to detect collider events
			Destroy(gameObject.rigidbody);
		}
	}
	//@DESIGNER_COPY *END* 
	#endregion
	
	private void MoveLikeAlive()
	{	
		//Did we reached our waypoint?
		if (_CurWaypoint != null && _CurWaypoint.WaypointReached(gameObject) && _JumpState == 0)
		{
			//Play AtAnim if present once when fish is stopped at waypoint
			if (_CurStayedTime == 0.0f)
			{
				if (_CurWaypoint.AtAnim != ""){ 
					_AnimationComponent.CrossFade(_CurWaypoint.AtAnim);
					
					//Perform jump?
					if (_CurWaypoint.AtAnim == "Jump"){
						
						_BeforeJumpV3 = transform.position;
						// Only moves _JumpState from 0 to 1; later frames reach PerformJump
						// through the last branch below, which carries the jump on.
						PerformJump();
					}
				}
				// Zeroing the speed makes the next leg start slow and ramp up again in
				// MoveToWaypoint.
				_CurTravelSpeed = 0.0f;
				// This makes _CurStayedTime nonzero, so with StayTime 4 the fish waits about four
				// seconds before GetNextWaypoint is asked for a new target.
				_CurStayedTime += Time.deltaTime;
			}
			else if (_CurStayedTime >= _CurWaypoint.StayTime)
			{		
				// Our stay time is over, move to next waypoint...
				_CurWaypoint = GetNextWaypoint();
				_CurStayedTime = 0.0f;
			}
			else
			{
				_CurStayedTime += Time.deltaTime;	
			}
			
		}
		else if (_JumpState == 0)	// the waypoint is not yet reached and the jump has ended.
		{		
			MoveToWaypoint(_CurWaypoint);
		}
		else if (_JumpState != 0)	// while jumping
		{
			PerformJump();
		}
		
	}
	
	private void MoveLikeDead()
	{	
		// Moves DeadFallSpeed units straight down per frame, not scaled by frame time; for
		// example, 0.03 at 60 frames per second is 1.8 units a second.
		gameObject.transform.position = Vector3.MoveTowards(transform.position,transform.position + Vector3.down, DeadFallSpeed);
	}
	
	private void PerformJump()
	{	
		if (_CurWaypoint != null)
		{	
			
			switch (_JumpState) {
			case 0:
				_JumpState++;
				break;
			case 1:
				gameObject.transform.position = Vector3.MoveTowards(transform.position, _BeforeJumpV3 + _CurWaypoint.JumpOut, _CurWaypoint.JumpSpeed * Time.deltaTime);
				// The rising leg ends within 0.1 units of the JumpOut point; a JumpSpeed of 2
				// covers 2 units a second.
				if (Vector3.Distance(transform.position,_BeforeJumpV3 + _CurWaypoint.JumpOut) < 0.1) {
					_JumpState++;
				}
				break;
			case 2:
				gameObject.transform.position = Vector3.MoveTowards(transform.position, _BeforeJumpV3 + _CurWaypoint.JumpIn, _CurWaypoint.JumpSpeed * Time.deltaTime);
				if (Vector3.Distance(transform.position,_BeforeJumpV3 + _CurWaypoint.JumpIn) < 0.1) {
					GetNextWaypoint();
					// Back at 0, MoveLikeAlive's stay and move branches take over again.
					_JumpState = 0;
				}
				break;
			}
			
		}
	}
	
	private void KeepHeadInFlowDirection()
	{	
		// Faces the stream target on every moving frame, rather than the direction of travel.
		transform.LookAt(StreamFloatsTowards);
	}
	
	
	private FishWaypoint GetNextWaypoint(){
		if (_Waypoints.Count >0){
			bool isValidWaypoint = false;
			int cnt = 0;
			while (!isValidWaypoint && cnt < 15)
			{
				cnt++;
				_RndWaypoint = UnityEngine.Random.Range (0, _Waypoints.Count );
				if (_Waypoints[_RndWaypoint] == _CurWaypoint) 
				{
					// Shifting by 1 plus a random 0 to Count-2 lands on any other index. For
					// example, with 4 waypoints and the current one at index 2, (2+1+r)%4 for r in
					// 0..2 gives 3, 0 or 1.
					_RndWaypoint = (_RndWaypoint + 1 + UnityEngine.Random.Range (0, _Waypoints.Count - 1)) % _Waypoints.Count;
				}
				isValidWaypoint = true;
			}
			if (cnt >= 15)
			{
				Debug.LogError("cant find valid waypoint! will stay at my current one");
				return _CurWaypoint;	
			}
			
			return _Waypoints[_RndWaypoint];
			
		}
		// With no waypoints the result is null; MoveToWaypoint then skips movement and only turns
		// the fish toward the stream target.
		return null;
	}
	
	private void MoveToWaypoint(FishWaypoint waypoint){
		if (_CurWaypoint != null){			
			
			_AnimationComponent.CrossFade(waypoint.ToAnim);
		
			if (_CurTravelSpeed < TravelSpeed){
				// Speed grows by 0.1 units per second every second, so reaching a TravelSpeed of
				// 0.3 from rest takes about three seconds.
				_CurTravelSpeed += Time.deltaTime/10.0f;
			}
				
			gameObject.transform.position = Vector3.MoveTowards(transform.position, _CurWaypoint.transform.position  , _CurTravelSpeed * Time.deltaTime);
		}
		KeepHeadInFlowDirection();
	}
	
	// ---------------- interface
	protected void _AttachWeaponToNPC(GameObject theWeapon, Quaternion theWeaponsRotation, Vector3 theWeaponsDirection, GameObject theHitBodyPart, Vector3 thePointInLocalSpace){
		
		WeaponBase weapon = theWeapon.GetComponent<WeaponBase>();
		
		weapon.DestroyWeaponComponents(true);
		
		weapon.ResetCameraAndShowThrowDistance();
		// Parenting to the hit body part keeps the weapon stuck in the fish while it moves and
		// sinks.
		weapon.transform.parent = theHitBodyPart.transform;
	}
	
	//@INTERFACE
 	public virtual bool WeWereHit(GameObject theHitBodyPart, GameObject theCollider, Vector3 thePoint, Vector3 direction)
	{
		Debug.Log("FishAI::WeWereHit >> was called for :: " + name + " / " + transform.position);
		
		bool wasHit = false;
		
		// A hit counts only if more than one second has passed since the last counted hit, so hits
		// at 5.0 s and 5.8 s count once. Because _LastTimeHit starts at 0, hits during the first
		// second of play are ignored.
		if ((Time.time - _LastTimeHit) > 1.0f){
			
			wasHit = true;
			_LastTimeHit = Time.time;
	
			_AttachWeaponToNPC(theCollider, theCollider.transform.rotation, theHitBodyPart.transform.worldToLocalMatrix.MultiplyPoint(direction), theHitBodyPart, theHitBodyPart.transform.worldToLocalMatrix.MultiplyPoint(thePoint));
			// From the next frame on, Update stops swimming and starts sinking.
			_Dead = true;
			
			//We need a rigidbody to have OnTriggerEnter() called
			gameObject.AddComponent(typeof(Rigidbody));
			gameObject.rigidbody.isKinematic = true;
			gameObject.rigidbody.useGravity = false;
		}
		
		return wasHit;
	}
	//@DESIGNER_COPY *END* WeWereHit
	
	//@DESIGNER_COPY *START* VisualizeBodyParts
	private void _VisualizeBodyParts()
	{
		SkinnedMeshRenderer mySkin = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
		
		if (mySkin != null && HitZonesMaterial != null)
		{
			if (VisualizeBodyParts)
			{
				// The original material is saved only when switching to HitZonesMaterial, so
				// switching back restores whatever the last switch-on saved.
				_OriginalMaterial = mySkin.material;
				mySkin.material = HitZonesMaterial;
			}
			else
			{
				mySkin.material = _OriginalMaterial;	
			}
		}
	}
	//@DESIGNER_COPY *END* VisualizeBodyParts
	
	
}
}
