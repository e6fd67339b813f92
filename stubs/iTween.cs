// Stand-in for iTween, the tween library: MoveTo moves an object to a position over a time, frame
// by frame, as a component on that object; Stop ends its moves.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 from, to;
	float time, elapsed;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for(int i = 0; i + 1 < args.Length; i += 2) { table[args[i]] = args[i + 1]; }
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.to = (Vector3)args["position"];
		tween.time = Convert.ToSingle(args["time"]);
	}

	public static void Stop(GameObject target)
	{
		foreach(iTween tween in target.components.OfType<iTween>().ToList()) {
			tween.enabled = false;
			Destroy(tween);
		}
	}

	void Start() { from = transform.position; }

	void Update()
	{
		elapsed += Time.deltaTime;
		transform.position = Vector3.Lerp(from, to, elapsed / time);
		if(elapsed >= time) {
			enabled = false;
			Destroy(this);
		}
	}
}
