/*
 * Swaps the pickup's mesh materials for OutlineMaterials, using the MeshRenderer on this object or
 * else the first one found in its children; a null array or no renderer changes nothing.
 */
using UnityEngine;

public class PickupOutlineItemRenderer : MonoBehaviour {

	public Material[] OutlineMaterials = null;

	public void ActivateOutlineMaterial()
	{
		if(OutlineMaterials != null)
		{
			Renderer pickupRenderer = gameObject.GetComponent<MeshRenderer>();
			
			if(pickupRenderer == null)
			{
				pickupRenderer = gameObject.GetComponentInChildren<MeshRenderer>();
			}
			
			if(pickupRenderer != null)
			{
				pickupRenderer.materials = OutlineMaterials;
			}
		}
	}
}
