/*
 * Spawns a spirit animal in front of the player that runs toward the nearest active quest
 * location, then hides it again. Start collects the quests that have a location, walking child
 * quests recursively, and hides the animal. Guide picks a target and asks the NpcCharacter for a
 * path. The path callback either shows the animal and runs the enter-and-run coroutine, or hides
 * it, and it reports the result through HandleGuideSuccessfull. While idle the animal sits far
 * outside the world with its controller and renderers off.
 */
using Pathfinding;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Evolution.IndianHunter.Character.Player;
using System;
using Evolution.Quests;

namespace Evolution.IndianHunter.Character.NPC
{
	[RequireComponent(typeof(AudioSource))]
	public class SpiritAnimalBehaviour : MonoBehaviour
	{
		private GameObject activeWaypoint = null;
		
		public float DespawnDistance = 5f;
		public float LifeTime = 8f;
		
		public AudioClip SpawnSound;
		public AudioClip RunSound;
		
		private bool PathIsValid = true;
		private bool GuidedSuccessfull = false;
		
		private CharacterBase player;
		private NpcCharacter character;
		private QuestManager questManager;
		private List<Quest> VisibleQuests;
		private Vector3 target;
		
		#region EventSpirit
		
		private Action<bool> _GuideSuccessfull;
		public  event Action<bool> HandleGuideSuccessfull {
			add {
				_GuideSuccessfull += value;
			}
			remove {
				_GuideSuccessfull -= value;
			}
		}
		
		#endregion
		
		private void Awake()
		{
		}
		
		private void Start()
		{
			player = EvoApplication.PlayerCharacter as CharacterBase;
			character = GetComponent<NpcCharacter>();
			questManager = player.Quests;
			source = GetComponent<AudioSource>();
			character._Seeker.pathCallback += HandlePathCallback;
			VisibleQuests = new List<Quest>();
			foreach(Quest q in questManager)
			{
				//recursive method to find the right quests -->
				//parent quests have no location so we check the children as well
				if(q.Info.Location != null)
				{	
					VisibleQuests.Add(q);	
				}
				GetChildren(q);
			}
			// Keeps the spirit from colliding with the player it spawns in front of.
			Physics.IgnoreCollision(collider, player.transform.collider);
			
			Despawn();
		}
		
		private void GetChildren(Quest quest)
		{
			foreach(Quest children in quest.Childs)
			{
				Debug.Log(children.Info.Location);
				if(children.Info.Location != null)
				{
					VisibleQuests.Add(children);
				}
				
				GetChildren(children);
			}
		}
		
		/// <summary>
		/// Searches the active quests' location objects in a linear pass for the one nearest the
		/// player. Null entries are skipped, the first of equal distances wins, and null is
		/// returned when none exists.
		/// </summary>
		private GameObject GetClosestActiveQuest()
		{
			float dist = float.MaxValue;
			GameObject closestActiveQuest = null;
			foreach (Quest quest in VisibleQuests)
			{
				if (quest.State == QuestState.Active)
				{
					foreach (GameObject loca in quest.Info.LocationObject)
					{
						if (loca == null)
							continue;
						if (Vector3.Distance(player.transform.position, loca.transform.position) < dist)
						{
							closestActiveQuest = loca;
							dist = Vector3.Distance(player.transform.position, loca.transform.position);
						}
					}
				}
			}
			return closestActiveQuest;
		}
		
		public void Guide()
		{
			if (HasQuestToGuide())
			{
				GuidedSuccessfull = false;
				if (GetClosestActiveQuest() != null)
				{	
					// Despawn first stops any guide coroutine already running before the new path
					// is requested.
					Despawn();
					target = GetClosestActiveQuest().transform.position;
					PathIsValid = true;
					SpawnInvis();
					character.SetDestination(target, 1f, 0.9f);
					// Movement stays blocked until the enter animation has played in
					// CheckDespawnConditions.
					character.movementBlocked = true;
					
				}
				else
				{
					Debug.Log("No Close Quest");
				}
				
				
			}
		}
		
		private void SpawnInvis()
		{
			transform.position = player.transform.position + player.transform.forward;
			transform.position = new Vector3(transform.position.x, GetTerrainHeightForPosition(transform.position), transform.position.z);
			transform.rotation = player.transform.rotation;
			
		}
		
		/// <summary>
		/// Also stores the nearest location in target as a side effect.
		/// </summary>
		public bool HasQuestToGuide()
		{
			if (GetClosestActiveQuest() != null)
				target = GetClosestActiveQuest().transform.position;
			else
				return false;
			return true;
		}
		
		/// <summary>
		/// Runs for every path the seeker returns. Success shows the animal and starts the run, an
		/// error hides it, and in either case subscribers get the result.
		/// </summary>
		private void HandlePathCallback(Path path)
		{
			bool successfull = false;
			if (!path.error)
			{
				successfull = true;
				Spawn();
				
				StartCoroutine(CheckDespawnConditions());
				
			}
			else
			{
				Despawn();
				successfull = false;
			}
			
			if (_GuideSuccessfull != null)
			{
				_GuideSuccessfull(successfull);
			}
		}
		
		private IEnumerator CheckDespawnConditions()
		{
			transform.position = player.transform.position + player.transform.forward;
			// Placed 0.2 above the nearest terrain vertex height, unlike SpawnInvis.
			transform.position = new Vector3(transform.position.x, GetTerrainHeightForPosition(transform.position) + 0.2f, transform.position.z);
			transform.rotation = player.transform.rotation;
			GetComponent<CharacterController>().enabled = true;
			foreach(SkinnedMeshRenderer smr in GetComponentsInChildren<SkinnedMeshRenderer>())
			{
				smr.enabled = true;
			}
			if (player.MovementSpeed == 0)
				player.animation.Play("Spirit_call");
			source.PlayOneShot(SpawnSound);
			GameObject enterEffect = GameObject.Find("anml_spirit_enter_effect");
			enterEffect.animation.Play();
			animation.Play("Spirit_Enter");
			yield return new WaitForSeconds(animation.GetClip("Spirit_Enter").length);
			
			enterEffect.animation.Stop();
			source.clip = RunSound;
			source.Play();
			character.movementBlocked = false;
			float despawnTimer = Time.time;
			// Polls every 0.1 seconds until the animal is within DespawnDistance of the target or
			// LifeTime seconds have passed. For example, with the defaults of 5 and 8, it hides
			// after 8 seconds if it is still farther than 5 units away.
			while(Vector3.Distance(target, transform.position) > DespawnDistance && Time.time - despawnTimer < LifeTime)
			{
				yield return new WaitForSeconds(0.1f);
			}
			Despawn();
		}
		
		private void Despawn()
		{
			// StopAllCoroutines also ends CheckDespawnConditions when that coroutine calls
			// Despawn.
			StopAllCoroutines();
			character.Speed = 0;
			source.Stop();
			GetComponent<CharacterController>().enabled = false;
			
			foreach(SkinnedMeshRenderer smr in GetComponentsInChildren<SkinnedMeshRenderer>())
			{
				smr.enabled = false;
			}
			transform.position = new Vector3(-10000,-10000,-10000);
		}
		
		private void Spawn()
		{
		}
		
		/// <summary>
		/// Scans every vertex of the TERRAIN_0 mesh in its local space for the one nearest the
		/// point in full 3D, by squared distance, and returns that vertex's world height. With no
		/// vertices it returns the height of the terrain origin.
		/// </summary>
		private float GetTerrainHeightForPosition(Vector3 point)
		{
			var terrain = GameObject.Find("TERRAIN_0").GetComponent<MeshFilter>().mesh;
			point = GameObject.Find("TERRAIN_0").transform.InverseTransformPoint(point);
			float nearestVertexDistance = float.PositiveInfinity;
			Vector3 vert = Vector3.zero;
			
			foreach(Vector3 v in terrain.vertices)
			{
				var d = point - v;
				
				var dist = d.sqrMagnitude;
				if(dist < nearestVertexDistance)
				{
					nearestVertexDistance = dist;
					vert = v;
				}
			}
			nearestVertex = vert;
			return GameObject.Find("TERRAIN_0").transform.TransformPoint(vert).y;
		}
		
		Vector3 nearestVertex;
		
		private AudioSource source;
	}
}
