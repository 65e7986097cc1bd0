// Stand-in for the community script SkinnedMeshTools (global namespace): nothing is re-skinned; the skinned meshes
// of the clothing object are moved under the character's root and returned.
using System.Collections.Generic;
using UnityEngine;

public static class SkinnedMeshTools
{
	public static List<GameObject> AddSkinnedMeshTo(GameObject obj, Transform root)
	{
		var result = new List<GameObject>();
		foreach (SkinnedMeshRenderer smr in obj.GetComponentsInChildren<SkinnedMeshRenderer>())
		{
			smr.transform.parent = root;
			result.Add(smr.gameObject);
		}
		return result;
	}
}
