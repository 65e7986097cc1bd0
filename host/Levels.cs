using System;
using Evolution.IndianHunter;
using Evolution.IndianHunter.World;
using UnityEngine;

namespace Evolution.Host
{
	public static partial class Scenes
	{
		/// <summary>The quest items and triggers of a level, added once its player stands (LevelQuests.cs).</summary>
		static partial void AddQuestContent(Level level, GameObject player);

		/// <summary>The levels' scenes, by the scene name each Level converts to.</summary>
		private static void RegisterLevels()
		{
			Prefabs.Register();
			RegisterLevel(Level.Level_01, new Vector3(0f, 0f, 0f), player => { });
		}

		private static void RegisterLevel(Level level, Vector3 start, Action<GameObject> contents)
		{
			Engine.RegisterScene(level, () =>
			{
				BuildGround();
				new GameObject("WindObject").AddComponent<WindObject>();
				GameObject player = Prefabs.Player(start);
				Prefabs.PlayerCamera();
				contents(player);
				AddQuestContent(level, player);
			});
		}

		/// <summary>The ground: a big box whose top is y = 0, with a flat mesh the spirit animal reads heights from.</summary>
		private static void BuildGround()
		{
			var ground = new GameObject("TERRAIN_0") { tag = "LevelGround", layer = LayerMask.NameToLayer("Ground") };
			ground.transform.position = new Vector3(0f, -5f, 0f);
			ground.AddComponent<BoxCollider>().size = new Vector3(1000f, 10f, 1000f);
			var mesh = new Mesh();
			mesh.vertices = new Vector3[121];
			for (int i = 0; i < mesh.vertices.Length; i++)
				mesh.vertices[i] = new Vector3((i % 11 - 5) * 100f, 5f, (i / 11 - 5) * 100f);
			ground.AddComponent<MeshFilter>().mesh = mesh;
			ground.AddComponent<T4MObj>();
		}
	}
}
