/**
 * Variant 2: Der Vogel folgt kreisrunden Wegpunkten in einer zylinderfoermigen Flugzone
 *  
 * Attachen an vogelObjekt, das ein Charactercontroller benoetigt
 **/

using UnityEngine;
using System;
using System.Collections.Generic;

namespace Evolution.IndianHunter.AI
{
public class BirdAI : MonoBehaviour {
	
	// Flugzone
	public float MinHeight = 5; // Knapp ueber Boden
	public float MaxHeight = 10; // Knapp unter Decke
	public float MaxDiameter = 5; // Durchmesser um den Spawn-Mittelpunkt
	
	// Flugpfade
	List<List<Vector3>> _FlightPaths = new List<List<Vector3>>();
	int _CurrentRoute = 0;
	int _CurrentWaypoint = 0;
	System.Random rand = new System.Random();

	// Anzahl Wegpunktlisten, also Wegimpfadalternativen
	public int NumberOfPaths = 3;
	public int MinNumberOfWaypointsInAPath = 5;
	public int MaxNumberOfWaypointsInAPath = 10;
	
	// Bewegung
	public float MinSpeed = 2;
	public float MaxSpeed = 4;
	float _MinAbsHeight;
	float _MaxAbsHeight;
	float _Speed;
	public float RotationSpeed = 3.0f;
	
	// Wegpunktbehandlung
	public float WayPointTreshhold = 4;
	
	// Animationen
	float _LastBirdY;
	
	CharacterController Controller;
	public GameObject Bird;
	
	// Use this for initialization
	void Awake () 
	{
		// ---Initialisierung---
		
		// Flughoehe absolut machen
		_MinAbsHeight = transform.position.y - MinHeight; 
		_MaxAbsHeight = transform.position.y + MaxHeight; 
		
		// Manueller Fehlergriff
		if(MaxSpeed < MinSpeed)
		{
			MaxSpeed = MinSpeed;
		}
		_Speed = MinSpeed;
		
		if(Bird != null)
		{
			Controller = Bird.GetComponent<CharacterController>();
		}
		else
		{
			Debug.LogError("Controller zuweisen!");
		}
		
		// ---Flugwegaufbau---
		// Fuer die Anzahl Pfade
		for(int pathNumber = 0; pathNumber < NumberOfPaths; pathNumber++)
		{
			// Anzahl Waypoints in diesem Pfad
			int waypointAmount = rand.Next(MinNumberOfWaypointsInAPath, MaxNumberOfWaypointsInAPath);
						
			List<Vector3> wayPointsPath = new List<Vector3>();
			
			// Ungecheckte Wegpunkte anlegen
			for (int i = 0; i < waypointAmount; i++)
			{
				Vector3 waypoint = new Vector3();
				
				// Offsets are whole numbers; the cast truncates, so a diameter of 5.7 gives -5 to
				// 4.
				waypoint.x = rand.Next((int) -MaxDiameter, (int) MaxDiameter);
				waypoint.y = rand.Next((int) (_MinAbsHeight), (int) (_MaxAbsHeight));
				waypoint.z = rand.Next((int) -MaxDiameter, (int) MaxDiameter);
				
				// Auf den Spawnpunkt umrechnen
				waypoint = waypoint + transform.position - transform.up * MinHeight + transform.up * (MaxHeight + MinHeight) * 0.5f;
				waypoint.y = waypoint.y - (_MinAbsHeight + _MaxAbsHeight) * 0.5f;
				
				wayPointsPath.Add(waypoint);
			}
			
			_FlightPaths.Add(wayPointsPath);
		}
		
		// Start mit naechstem Waypoint
		_CurrentRoute = rand.Next(0,NumberOfPaths);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Moduliert die Fluggeschwindigkeit -> steigen dauert laenger, sinken schneller
		// und nur ohne Overshoot
		if(Bird.transform.position.y > _LastBirdY)
		{
			StartAnimation ("strongfly");
			
			// Beschleunige wenn moeglich
			if(_Speed > MinSpeed)
			{
				// Climbing subtracts the height gained, so speed drops towards MinSpeed.
				_Speed -= Bird.transform.position.y - _LastBirdY;
			}
		}
		if(Bird.transform.position.y < _LastBirdY && _Speed < MaxSpeed)
		{
			StartAnimation ("slide");
			
			// bremse falls noetig
			if(_Speed < MaxSpeed)
			{
				// Sinking gives a negative height change, so speed goes up.
				_Speed -= Bird.transform.position.y - _LastBirdY;
			}
		}
		_LastBirdY = Bird.transform.position.y;
		
		// Drehen in Richtung Flugpunkt
		RotateTo(_FlightPaths[_CurrentRoute][_CurrentWaypoint]);
		
		// Bewege Controller
		Controller.Move(Controller.transform.forward * _Speed * Time.deltaTime);
		
		// Wenn ziel erreicht -> neuer Punkt
		if(Vector3.Distance(Controller.transform.position, _FlightPaths[_CurrentRoute][_CurrentWaypoint]) < WayPointTreshhold)
		{
			GetNextWaypoint();
		}
	}
	
	void OnDrawGizmos()
	{
		float height = MaxHeight + MinHeight;
		Vector3 centralPoint = transform.position - transform.up * MinHeight + transform.up * height * 0.5f;
		centralPoint = new Vector3(centralPoint.x, centralPoint.y, centralPoint.z);
		
		Gizmos.color = Color.green;
		Gizmos.DrawWireCube(centralPoint,new Vector3(MaxDiameter * 2, height, MaxDiameter * 2));
		
		if(_FlightPaths.Count == 0 || _FlightPaths[_CurrentRoute].Count == 0)
		{
			return;
		}
		Gizmos.color = Color.magenta;
		
		foreach(Vector3 waypoint in _FlightPaths[_CurrentRoute])
		{
			Gizmos.DrawSphere(waypoint, 1);	
		}
	}
	
	public void RotateTo(Vector3 targetPosition)
	{
		Quaternion rotation;
		Vector3 dir = targetPosition - Controller.transform.position;
		
		rotation = Quaternion.LookRotation(dir);
		
		// Scaling deltaTime by 1000 makes RotationSpeed degrees per millisecond.
		float time = Time.deltaTime * 1000;
		
		if(time > 0 && Controller.transform.rotation != rotation)
		{
			Controller.transform.rotation = Quaternion.RotateTowards(Controller.transform.rotation, rotation, RotationSpeed * time);
		}
	}
	
	int GetNextRoute()
	{
		int returnValue = rand.Next(0, NumberOfPaths);
		
		// A different route is drawn at random until it differs from the current one; with only
		// one path, repeating it is allowed.
		if(NumberOfPaths <= 1 || returnValue != _CurrentRoute)
		{
			return returnValue;
		}
		else
		{
			return GetNextRoute();
		}
	}
	
	void GetNextWaypoint()
	{
		if(_CurrentWaypoint == _FlightPaths[_CurrentRoute].Count - 1)
		{
			_CurrentRoute = GetNextRoute();
			_CurrentWaypoint = 0;
		}
		else
		{
			_CurrentWaypoint ++;
		}
	}
	
	void StartAnimation(string animation)
	{
		if(!Bird.animation[animation].enabled)
		{
			Bird.animation.Play(animation);
		}
	}
}
}
