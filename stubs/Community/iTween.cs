// Stand-in for the iTween animation script (community plugin, global namespace): only PunchPosition, as the callers
// use it. The punch moves the target's local position by amount, swinging back to where it started over time
// (a decaying sine); LoopType.loop starts it over, the others end it.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum LoopType { none, loop, pingPong }

	private Vector3 _Start;
	private Vector3 _Amount;
	private float _Time = 1f;
	private LoopType _LoopType = LoopType.none;
	private float _Elapsed;

	public static void PunchPosition(GameObject target, Vector3 amount, float time)
	{
		Hashtable args = new Hashtable();
		args["amount"] = amount;
		args["time"] = time;
		PunchPosition(target, args);
	}

	/// <summary>Keys "amount" (Vector3), "time" (float, seconds), "looptype" (LoopType).</summary>
	public static void PunchPosition(GameObject target, Hashtable args)
	{
		// A new punch replaces the one running on the target, as iTween's conflict check does.
		iTween running = target.GetComponent<iTween>();
		Vector3 start = running != null ? running._Start : target.transform.localPosition;
		if (running != null) Destroy(running);
		iTween tween = target.AddComponent<iTween>();
		tween._Start = start;
		if (args.Contains("amount")) tween._Amount = (Vector3)args["amount"];
		if (args.Contains("time")) tween._Time = (float)args["time"];
		if (args.Contains("looptype")) tween._LoopType = (LoopType)args["looptype"];
	}

	void Update()
	{
		_Elapsed += Time.deltaTime;
		if (_Elapsed >= _Time)
		{
			if (_LoopType == LoopType.none)
			{
				transform.localPosition = _Start;
				Destroy(this);
				return;
			}
			_Elapsed %= _Time;
		}
		float t = _Elapsed / _Time;
		transform.localPosition = _Start + _Amount * (Mathf.Sin(t * Mathf.PI * 2f) * (1f - t));
	}
}
