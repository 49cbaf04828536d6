// Stand-in for the iTween path editor component (iTweenPath): a named list of world-space nodes. Active
// paths register by name (case-insensitive) in OnEnable and leave in OnDisable; GetPath returns the
// nodes of the active path with that name, or null.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3> () { Vector3.zero, Vector3.zero };
	public int nodeCount;
	public bool displayPath = true;

	static Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath> ();

	void OnEnable ()
	{
		paths[pathName.ToLower ()] = this;
	}

	void OnDisable ()
	{
		iTweenPath p;
		if (paths.TryGetValue (pathName.ToLower (), out p) && p == this) {
			paths.Remove (pathName.ToLower ());
		}
	}

	void OnDestroy ()
	{
		OnDisable ();
	}

	public static Vector3[] GetPath (string requestedName)
	{
		iTweenPath p;
		if (requestedName != null && paths.TryGetValue (requestedName.ToLower (), out p) && p != null) {
			return p.nodes.ToArray ();
		}
		Debug.Log ("No path with that name (" + requestedName + ") exists! Are you sure you wrote it correctly?");
		return null;
	}
}
