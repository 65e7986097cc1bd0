using UnityEngine;

/// <summary>
/// Trigger Objects which enable a simple sub object which cant be enabled at start could be activated via a trigger
/// 
/// </summary>
/// 

public abstract class SimpleTrigger: MonoBehaviour
{	
	/// <summary>
	/// Fires once, only for this exact object; other colliders are ignored.
	/// </summary>
	public GameObject ToBeTriggeredBy = null;
	public GameObject ParentWithChildrenToBeSwitchedOn = null;
	private bool _WasTriggered = false;
	
	
	protected abstract void DoTriggerAction(GameObject theTriggerer);
	
	
	void Start () 
	{
	}
	
	
	void OnTriggerEnter(Collider other)
	{
        if (!_WasTriggered && ToBeTriggeredBy != null && other != null)
		{
	        if (other.gameObject == ToBeTriggeredBy)
			{
		       this.DoTriggerAction(other.gameObject);
				// Latching after the action makes the trigger single use.
				_WasTriggered = true;
			}
        }
	}
	
}
