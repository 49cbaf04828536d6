// Replacement for iTween (the tweening library), cut down to what the scripts use: MoveTo along a path
// ("path") or to a point ("position", "x", "y", "z"), with "time" or "speed", "delay", "looptype" (none, loop),
// "movetopath", "islocal" and "oncomplete" (+ "oncompletetarget", "oncompleteparams", sent with SendMessage);
// PutOnPath, PointOnPath, PathLength, Pause, Resume, Stop and Hash. As in iTween, MoveTo adds an iTween component
// to the object and the component moves it frame by frame (in FixedUpdate when the object has a rigidbody,
// "physics", else in Update), following a Catmull-Rom spline through the path points, as iTween does. Every
// ease runs as linear ("easetype" is ignored, as are "orienttopath" and "name").
// It also keeps the project's own additions read by NPC.cs: the public percentage, runningTime, physics and
// isLocal, UpdatePercentage(), GetFirstPathPoint(), GetSecondPathPoint(), UpdateFirstPath(Vector3) and
// updateFirstPosition/firstPositionUpdate/secondPositionUpdate, which set the first two points of the path
// (the start point and the first point after it) once the tween has built its path.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear
	}

	public enum LoopType
	{
		none,
		loop
	}

	public string type;
	public LoopType loopType = LoopType.none;
	public float time, delay, percentage, runningTime;
	public bool isRunning, isPaused, physics, isLocal;

	// When set, the first two points of the path are replaced by these once the path exists.
	public bool updateFirstPosition;
	public Vector3 firstPositionUpdate;
	public Vector3 secondPositionUpdate;

	static List<iTween> tweens = new List<iTween> ();

	Hashtable tweenArguments = new Hashtable ();
	// A path: control point, points, control point. A plain move: start, end.
	Vector3[] vector3s;
	bool usePath, loop, generated, disposed;
	float delayLeft;

	public static Hashtable Hash (params object[] args)
	{
		Hashtable hashTable = new Hashtable (args.Length / 2);
		if (args.Length % 2 != 0) {
			Debug.LogError ("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		for (int i = 0; i < args.Length - 1; i += 2) {
			hashTable[args[i]] = args[i + 1];
		}
		return hashTable;
	}

	public static void MoveTo (GameObject target, Hashtable args)
	{
		Hashtable clean = new Hashtable ();
		foreach (DictionaryEntry e in args) {
			object v = e.Value;
			if (v is int || v is double) {
				v = Convert.ToSingle (v);
			}
			clean[e.Key.ToString ().ToLower ()] = v;
		}
		clean["type"] = "move";
		iTween tween = target.AddComponent<iTween> ();
		tween.RetrieveArgs (clean);
		tweens.Add (tween);
	}

	void RetrieveArgs (Hashtable args)
	{
		tweenArguments = args;
		type = (string)args["type"];
		usePath = args.Contains ("path");
		time = args.Contains ("time") ? (float)args["time"] : 1f;
		physics = GetComponent<Rigidbody> () != null;
		delay = args.Contains ("delay") ? (float)args["delay"] : 0f;
		delayLeft = delay;
		if (args.Contains ("looptype")) {
			loopType = (LoopType)args["looptype"];
		}
		isLocal = args.Contains ("islocal") && (bool)args["islocal"];
	}

	void Update ()
	{
		if (!physics) {
			Tick ();
		}
	}

	void FixedUpdate ()
	{
		if (physics) {
			Tick ();
		}
	}

	void Tick ()
	{
		if (isPaused || disposed) {
			return;
		}
		if (!isRunning) {
			if (delayLeft > 0f) {
				delayLeft -= Time.deltaTime;
				if (delayLeft > 0f) {
					return;
				}
			}
			TweenStart ();
			if (disposed) {
				return;
			}
		}
		ApplyFirstPositionUpdate ();
		if (percentage < 1f) {
			Apply ();
			UpdatePercentage ();
		} else {
			TweenComplete ();
		}
	}

	void TweenStart ()
	{
		if (!loop) {
			foreach (iTween other in Live ()) {
				if (other != this && other.gameObject == gameObject && other.isRunning && other.type == type) {
					other.Dispose ();
				}
			}
			if (usePath && tweenArguments["path"] == null) {
				Debug.LogError ("iTween Error: MoveTo got no path.");
				Dispose ();
				return;
			}
			vector3s = usePath ? BuildPath () : BuildMove ();
			generated = true;
			if (tweenArguments.Contains ("speed")) {
				float length;
				if (usePath) {
					Vector3[] points = new Vector3[vector3s.Length - 2];
					Array.Copy (vector3s, 1, points, 0, points.Length);
					length = PathLength (points);
				} else {
					length = Distance (vector3s[0], vector3s[1]);
				}
				time = length / (float)tweenArguments["speed"];
			}
		}
		isRunning = true;
	}

	Vector3 CurrentPosition ()
	{
		return isLocal ? transform.localPosition : transform.position;
	}

	// The spline points that MoveTo follows: when the object is not at the first point (and "movetopath"
	// is not false) its position is put in front, then a control point at each end.
	Vector3[] BuildPath ()
	{
		object p = tweenArguments["path"];
		Vector3[] supplied;
		if (p is Transform[]) {
			Transform[] ts = (Transform[])p;
			supplied = new Vector3[ts.Length];
			for (int i = 0; i < ts.Length; i++) {
				supplied[i] = ts[i].position;
			}
		} else {
			supplied = (Vector3[])p;
		}
		Vector3 current = CurrentPosition ();
		bool plotStart = current != supplied[0] && (!tweenArguments.Contains ("movetopath") || (bool)tweenArguments["movetopath"]);
		int offset = plotStart ? 2 : 1;
		Vector3[] v = new Vector3[supplied.Length + offset + 1];
		if (plotStart) {
			v[1] = current;
		}
		Array.Copy (supplied, 0, v, offset, supplied.Length);
		SetControlPoints (v);
		return v;
	}

	Vector3[] BuildMove ()
	{
		Vector3 start = CurrentPosition ();
		Vector3 end = start;
		if (tweenArguments.Contains ("position")) {
			if (tweenArguments["position"] is Transform) {
				end = ((Transform)tweenArguments["position"]).position;
			} else {
				end = (Vector3)tweenArguments["position"];
			}
		}
		if (tweenArguments.Contains ("x")) {
			end.x = (float)tweenArguments["x"];
		}
		if (tweenArguments.Contains ("y")) {
			end.y = (float)tweenArguments["y"];
		}
		if (tweenArguments.Contains ("z")) {
			end.z = (float)tweenArguments["z"];
		}
		return new Vector3[] { start, end };
	}

	static void SetControlPoints (Vector3[] v)
	{
		int n = v.Length;
		v[0] = v[1] + (v[1] - v[2]);
		v[n - 1] = v[n - 2] + (v[n - 2] - v[n - 3]);
		// A closed path wraps its control points round.
		if (v[1] == v[n - 2]) {
			v[0] = v[n - 3];
			v[n - 1] = v[2];
		}
	}

	void ApplyFirstPositionUpdate ()
	{
		if (updateFirstPosition && generated && usePath) {
			vector3s[1] = firstPositionUpdate;
			vector3s[2] = secondPositionUpdate;
			SetControlPoints (vector3s);
			updateFirstPosition = false;
		}
	}

	void Apply ()
	{
		// linear easing for every ease type
		float t = Mathf.Max (0f, Mathf.Min (1f, percentage));
		Vector3 p;
		if (usePath) {
			p = Interp (vector3s, t);
		} else {
			p = vector3s[0] + (vector3s[1] - vector3s[0]) * t;
		}
		if (isLocal) {
			transform.localPosition = p;
		} else {
			transform.position = p;
		}
	}

	public void UpdatePercentage ()
	{
		runningTime += Time.deltaTime;
		percentage = runningTime / time;
	}

	void TweenComplete ()
	{
		isRunning = false;
		percentage = percentage > 0.5f ? 1f : 0f;
		Apply ();
		if (loopType == LoopType.none) {
			Dispose ();
		} else {
			percentage = 0f;
			runningTime = 0f;
			Apply ();
			loop = true;
			delayLeft = delay;
		}
		CallBack ("oncomplete");
	}

	void CallBack (string callbackType)
	{
		if (!tweenArguments.Contains (callbackType)) {
			return;
		}
		GameObject target = tweenArguments.Contains (callbackType + "target") ? (GameObject)tweenArguments[callbackType + "target"] : gameObject;
		target.SendMessage ((string)tweenArguments[callbackType], tweenArguments[callbackType + "params"], SendMessageOptions.DontRequireReceiver);
	}

	void Dispose ()
	{
		disposed = true;
		isRunning = false;
		tweens.Remove (this);
		Destroy (this);
	}

	void OnDestroy ()
	{
		tweens.Remove (this);
	}

	public Vector3 GetFirstPathPoint ()
	{
		return (generated ? vector3s : BuildPath ())[1];
	}

	public Vector3 GetSecondPathPoint ()
	{
		return (generated ? vector3s : BuildPath ())[2];
	}

	// Makes the path start at point (and keep its second point), now or once the path is built.
	public void UpdateFirstPath (Vector3 point)
	{
		if (generated) {
			vector3s[1] = point;
			SetControlPoints (vector3s);
		} else {
			secondPositionUpdate = GetSecondPathPoint ();
			firstPositionUpdate = point;
			updateFirstPosition = true;
		}
	}

	static List<iTween> Live ()
	{
		tweens.RemoveAll (t => t == null);
		return new List<iTween> (tweens);
	}

	static List<iTween> On (GameObject target)
	{
		List<iTween> list = Live ();
		list.RemoveAll (t => t.gameObject != target);
		return list;
	}

	public static void Pause ()
	{
		foreach (iTween t in Live ()) {
			t.isPaused = true;
			t.enabled = false;
		}
	}

	public static void Pause (GameObject target)
	{
		foreach (iTween t in On (target)) {
			t.isPaused = true;
			t.enabled = false;
		}
	}

	public static void Resume ()
	{
		foreach (iTween t in Live ()) {
			t.isPaused = false;
			t.enabled = true;
		}
	}

	public static void Resume (GameObject target)
	{
		foreach (iTween t in On (target)) {
			t.isPaused = false;
			t.enabled = true;
		}
	}

	public static void Stop (GameObject target)
	{
		foreach (iTween t in On (target)) {
			t.Dispose ();
		}
	}

	public static void PutOnPath (GameObject target, Vector3[] path, float percent)
	{
		target.transform.position = PointOnPath (path, percent);
	}

	public static Vector3 PointOnPath (Vector3[] path, float percent)
	{
		return Interp (ControlPoints (path), percent);
	}

	public static float PathLength (Vector3[] path)
	{
		Vector3[] v = ControlPoints (path);
		float length = 0f;
		Vector3 prev = Interp (v, 0f);
		int steps = path.Length * 20;
		for (int i = 1; i <= steps; i++) {
			Vector3 curr = Interp (v, (float)i / steps);
			length += Distance (prev, curr);
			prev = curr;
		}
		return length;
	}

	static Vector3[] ControlPoints (Vector3[] path)
	{
		Vector3[] v = new Vector3[path.Length + 2];
		Array.Copy (path, 0, v, 1, path.Length);
		SetControlPoints (v);
		return v;
	}

	static float Distance (Vector3 a, Vector3 b)
	{
		float x = a.x - b.x, y = a.y - b.y, z = a.z - b.z;
		return (float)Math.Sqrt (x * x + y * y + z * z);
	}

	// Catmull-Rom interpolation through pts[1] .. pts[n-2], t from 0 to 1.
	static Vector3 Interp (Vector3[] pts, float t)
	{
		int numSections = pts.Length - 3;
		int currPt = Math.Max (0, Math.Min ((int)Math.Floor (t * numSections), numSections - 1));
		float u = t * numSections - currPt;
		Vector3 a = pts[currPt];
		Vector3 b = pts[currPt + 1];
		Vector3 c = pts[currPt + 2];
		Vector3 d = pts[currPt + 3];
		return ((-a + b * 3f - c * 3f + d) * (u * u * u) + (a * 2f - b * 5f + c * 4f - d) * (u * u) + (-a + c) * u + b * 2f) * 0.5f;
	}
}
