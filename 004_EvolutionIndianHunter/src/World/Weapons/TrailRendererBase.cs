/*
 * Flies a trail-rendered throw item. Start applies one forward impulse of _Speed and a fixed wind
 * vector, and FixedUpdate keeps the item facing along its velocity and adds wind until it lands.
 * The first collision with anything other than the player ends the flight. If the hit object has
 * no ItemTypeInfo, a particle and a target indicator appear, and the item is removed once its
 * trail has faded.
 */
using Evolution.IndianHunter;
using Evolution.IndianHunter.World;
using Evolution.IndianHunter.Character.Player;

using Evolution.IndianHunter.AI;
using UnityEngine;

using Evolution.IndianHunter.Types;

namespace Evolution.IndianHunter.World.Weapons
{
	/// <summary>
	/// A DEPRECATED script for previous Trail-Renderer based throwing items in 2007.
	/// </summary>
	[RequireComponent(typeof(TrailRenderer))]
	[RequireComponent(typeof(Rigidbody))]
	public class TrailRendererBase : MonoBehaviour
	{
		protected bool _HasLanded = false;
		/// <summary>
		/// Set on the first non-player collision even when the hit object has ItemTypeInfo and
		/// nothing is shown, so every later collision is ignored.
		/// </summary>
		protected bool _Used = false;
		protected UnityEngine.Vector3 _WindEffect = UnityEngine.Vector3.zero;
		protected float _WindEffectStrength = 1.5f;
		protected float _Speed = 1f;
	
		protected Vector3 throwStartPosition;
		private int _forbiddenWeaponHitObjectLayer = 0;


        private int _GroundLayer = -1;
        private int _SecondGroundLayer = -1;


		void FixedUpdate()
		{
			// Rotate the object in the velocity direction while it still has not landed.
			if (!_HasLanded && rigidbody.velocity.magnitude > .1f) {
				transform.rotation = Quaternion.LookRotation(rigidbody.velocity);
			}
			
			if (!_HasLanded) {
				rigidbody.AddForce(_WindEffect, ForceMode.Force);
			}
		}

		void Start()
		{
			_forbiddenWeaponHitObjectLayer = LayerMask.NameToLayer("NPCWithColliders");
			float _WindAngle = WindObject.GetWindDirection(transform.eulerAngles.y);
			// Same wind calculation as WeaponBase: the sine of yaw minus wind angle, times the
			// global wind strength, times _WindEffectStrength, along transform.right.
			_WindEffect = transform.right * (Mathf.Sin(_WindAngle) * WindObject.GetWindStrength()) * _WindEffectStrength;

		    GetComponent<TrailRenderer>().enabled = true;
            
            // No random spread here, unlike WeaponBase; the impulse is exactly forward times
            // _Speed.
            rigidbody.AddForce(transform.forward * _Speed, ForceMode.Impulse);

            throwStartPosition = transform.position;

            int levelBorderMaskLayer = LayerMask.NameToLayer("LevelBorderMask");
            gameObject.layer = levelBorderMaskLayer;

            _GroundLayer = LayerMask.NameToLayer("T4MObj");
            _SecondGroundLayer = LayerMask.NameToLayer("Ground");
		}
		
        private void OnCollisionEnter(Collision collision)
        {
			if (collision.gameObject.GetComponent<PlayerCharacter>() == null && !_Used) {
				_Used = true;
				
				ItemTypeInfo itemTypeInfo = collision.gameObject.GetComponent<ItemTypeInfo>();
				
				if (itemTypeInfo == null) {
						// Calculate hitpoint and distance to it. 
					UnityEngine.Vector3 hitpoint = collision.contacts[0].point;					
					float throwDistance = Vector3.Distance(throwStartPosition, transform.position);
					
					//Show a particle
					GameObject particle = Instantiate(IHData.Instance.SmallParticleEmitter, hitpoint, Quaternion.identity) as GameObject;
					// The particle grows with the throw distance; 10 units gives a scale of 2.5.
					// The indicator below is raised 0.5 times the distance above the hit point,
					// which is 5 units for that throw.
					float particleScale = (1f + (throwDistance * .15f));
					particle.transform.localScale = new Vector3(particleScale, particleScale, particleScale);
					if ("Level_01_TERRAIN_ROBIN" != collision.gameObject.name && collision.gameObject.tag!= "LevelGround" && 
                        collision.gameObject.layer!=_GroundLayer && collision.gameObject.layer!=_SecondGroundLayer)
					{
						// Subtracting -0.12 times the normal moves the particle 0.12 units out of
						// the surface; ground hits keep the raw contact point.
						particle.transform.position = collision.contacts[0].point - -0.12f * collision.contacts[0].normal;
					}

					// Show an indicator
					GameObject projectIndicatorTemp = (GameObject) Instantiate(IHData.Instance.WeaponTargetArea, hitpoint + new Vector3(0.0f, 0.5f * throwDistance, 0.0f), Quaternion.identity);
					
					// Rotate the indicator with a fixed angle so it has the same orientation in every scene.
					projectIndicatorTemp.transform.localEulerAngles = new Vector3(90,0,0);
					
					_HasLanded = true;
					// The object lives on for the trail's time so the trail can fade. The
					// collider, this script and the rigidbody go at the end of the frame, so no
					// further hit or wind applies.
					Destroy(this.gameObject, this.GetComponent<TrailRenderer>().time);

                    Destroy(collider);
					Destroy(this);
					Destroy(rigidbody);
					
				}
			}			
		}
	}
}
