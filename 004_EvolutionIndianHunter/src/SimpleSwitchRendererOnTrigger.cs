/*
 * When SimpleTrigger reports its configured object entering, enables every MeshRenderer under
 * ParentWithChildrenToBeSwitchedOn, including its own. Renderers on inactive objects are not
 * found.
 */
using UnityEngine;


public class SimpleSwitchRendererOnTrigger : SimpleTrigger 
{
	
	protected override void DoTriggerAction(GameObject theTriggerer)
	{
		if(ParentWithChildrenToBeSwitchedOn != null)
		{
			MeshRenderer meshRenderer;
			MeshRenderer[] meshRenderer_Array = ParentWithChildrenToBeSwitchedOn.transform.GetComponentsInChildren<MeshRenderer>();
			
			for (int i = 0; i < meshRenderer_Array.Length; i++)
			{
				meshRenderer = meshRenderer_Array[i];
				meshRenderer.enabled = true;
			}
		}
	}
	
	
}
