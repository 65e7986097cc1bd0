/*
 * Flies a vulture horizontally toward DestinationOfDeadAnimal. Once it is within
 * FlightCircleRadius of that spot, it circles there from then on while alternating glide and flap
 * animations. Update switches between the two phases through _ReachedDeadAnimal, which fixes the
 * starting circle angle once. The _AnimalReached flag also ensures the animation coroutine starts
 * only once. A destination of Vector3.zero means no target: the bird neither moves nor starts
 * circling.
 */
using System.Collections;
using UnityEngine;


public class VultureBehaviour : MonoBehaviour 
{
	public Vector3  DestinationOfDeadAnimal		= Vector3.zero;
	public float	FlightCircleRadius			= 10;
	public float	FlySpeed					= 2;
	public Animation FlyAnimation;
	public Animation StrongFlyAnimation;
	public int		NumberOfStrongFlaps			= 1;
	public int		NumberOfGlideAnimationIterations		= 2;
	
	private float _CircleAngle					= 0;
	private bool _AnimalReached					= false;
	
	
	private float _RandomizedFlySpeed			= 2;
	
	
	private bool _ReachedDeadAnimal()
	{
		// Once _AnimalReached is set, this keeps returning true, and the angle is computed only on
		// the first frame within range.
		bool reachedDeadAnimal = _AnimalReached;
		
		if (DestinationOfDeadAnimal != Vector3.zero)
		{
			if(!_AnimalReached && Vector3.Distance(gameObject.transform.position, DestinationOfDeadAnimal) < FlightCircleRadius)
			{
				reachedDeadAnimal = true;
				// Vector3.Angle treats both positions as vectors from the world origin, so the
				// result lies between 0 and 180 degrees.
				_CircleAngle = _GetAngleByPointOnCircle(gameObject.transform.position);
			}
		}	
		
		return reachedDeadAnimal;
	}
	
	
	private float _GetRandomizedFlySpeed()
	{
		return _RandomizedFlySpeed;
	}
	
	
	
	private void _UpdateStraightFlyToDeadAnimalPosition()
	{
		if (DestinationOfDeadAnimal != Vector3.zero)
		{
			Vector3 distanceVector = DestinationOfDeadAnimal - gameObject.transform.position;
					distanceVector.y = 0;
					distanceVector.Normalize();
					
			Vector3 directionVector = distanceVector;
			
			// Moves 20 units per second regardless of FlySpeed, for example 0.4 units at 50 frames
			// per second; y was zeroed, so altitude is kept.
			gameObject.transform.position += (20 * directionVector * Time.deltaTime);
			
			gameObject.transform.LookAt(DestinationOfDeadAnimal);
		}
	}
	
	
	
	private float _GetRadiansByDegrees(float angleInDegrees)
	{
		return angleInDegrees/180 * Mathf.PI;
	}
	
	private float _GetAngleByPointOnCircle(Vector3 position)
	{
		return  Vector3.Angle(DestinationOfDeadAnimal, position);
	}
	
	
	/// <summary>
	/// The circle radius is twice FlightCircleRadius, at the destination's height. With radius 10,
	/// angle 0 gives destination + (20, 0, 0) and angle 90 gives destination + (0, 0, 20).
	/// </summary>
	private Vector3 _GetPointOnFlightCircle(float angle)
	{
		float offsetX = Mathf.Cos(_GetRadiansByDegrees(angle)) * FlightCircleRadius * 2;
		float offsetZ = Mathf.Sin(_GetRadiansByDegrees(angle))  * FlightCircleRadius * 2;
		
		Vector3 currentPointInCircle = DestinationOfDeadAnimal;
				currentPointInCircle.x += offsetX; 
				currentPointInCircle.z += offsetZ;
				
		return currentPointInCircle;
	}
	
	
	private void _UpdateCircleAroundDeadAnimalPosition()
	{
		 
		// Position is set outright each frame rather than moved toward the circle.
		gameObject.transform.position = _GetPointOnFlightCircle(_CircleAngle);
		
		// The heading points at the spot 20 degrees ahead, and Slerp with deltaTime * 4 eases the
		// turn.
		Vector3 directionVector = _GetPointOnFlightCircle(_CircleAngle + 20) - _GetPointOnFlightCircle(_CircleAngle);
		
		Quaternion lookRotation = Quaternion.LookRotation(directionVector, Vector3.up);
		gameObject.transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * 4);
		
		// Advances in degrees per second, since _GetPointOnFlightCircle converts the angle to
		// radians.
		_CircleAngle +=_GetRandomizedFlySpeed()  * Time.deltaTime ;
	}
	
	
	private IEnumerator _FlyWithRandomFlightAnimations()
	{
		if(StrongFlyAnimation != null && FlyAnimation != null)
		{
			while (true)
			{
				// Wait times use the length of the Animation component's default clip multiplied
				// by the iteration count. The loop runs until the coroutine is stopped or the
				// object is destroyed.
				animation.CrossFade(FlyAnimation.clip.name, 2.5f);
				
				yield return new WaitForSeconds(animation.clip.length * NumberOfGlideAnimationIterations);
			
				animation.CrossFade(StrongFlyAnimation.clip.name, 2.5f);
				
				yield return new WaitForSeconds(animation.clip.length * NumberOfStrongFlaps);
			}
		}
	}
	
	void Awake()
	{
		if(StrongFlyAnimation != null && gameObject.GetComponent<Animation>() != null)
		{
			animation.CrossFade(StrongFlyAnimation.clip.name, 0);
		}
		
		// Spreads the speed by plus or minus a quarter: FlySpeed 2 gives a value between 1.5 and
		// 2.5.
		_RandomizedFlySpeed = FlySpeed + Random.Range(-1.0f, 1.0f) * (FlySpeed / 4);
	}
	
	
	void Update () 
	{
		if(!_ReachedDeadAnimal())
		{
			_UpdateStraightFlyToDeadAnimalPosition();
		}
		else
		{
			if (!_AnimalReached)
			{
				// Started before the flag is set; the flag keeps it from starting again on later
				// frames.
				StartCoroutine(_FlyWithRandomFlightAnimations());					
				_AnimalReached = true;
			}
			
			_UpdateCircleAroundDeadAnimalPosition();
		}
	}
	
	
}
