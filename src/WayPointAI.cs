/*
 * Builds a waypoint graph and finds routes through it. WayPointAIManager registers itself in Awake
 * and numbers the children of its waypoints object in Start. In its own Start, each WayPoint links
 * back to waypoints that list it, then becomes a tall trigger. The trigger records the last
 * waypoint touched by Player, Follower and Enemy objects. SourceToTarget searches the connections
 * breadth-first, using the List extensions as a queue, and returns the route as transforms.
 */
using UnityEngine;
using System.Collections.Generic;

public class WayPoint : MonoBehaviour
{
    public List<Transform> connections = new List<Transform>();
    [HideInInspector]
    public bool visited = false;
    public int index = 0;
    private bool showPathGizmos = true;
    private float lastOnStayCheckTime;

    // Use this for initialization
    void Start()
    {
        // Reads WayPointAIManager.wayPointManager, which is assigned in the manager's Awake.
        OptimizeConnections();
        gameObject.AddComponent<CapsuleCollider>();
        GetComponent<CapsuleCollider>().isTrigger = true;
        GetComponent<CapsuleCollider>().radius = 16f;
        GetComponent<CapsuleCollider>().height = 200f; //tall z axis
        // Direction 2 aligns the capsule with the Z axis, matching the 200 height. The radius of
        // 16 sets the touch range.
        GetComponent<CapsuleCollider>().direction = 2;
        gameObject.AddComponent<Rigidbody>();
        GetComponent<Rigidbody>().useGravity = false;
        GetComponent<Rigidbody>().isKinematic = true;
        gameObject.tag = "WayPoint";
    }

    void Update()
    {
    }

    private void OptimizeConnections()
    {
        foreach (Transform t in WayPointAIManager.wayPointManager.waypoints.transform)
        {
            if (t != null && t != this.transform)
            {
                WayPoint otherWayPoint = t.gameObject.GetComponent<WayPoint>();
                // Any waypoint that lists this one is listed back here, so a link drawn one way
                // can be walked both ways. The link is skipped if already present, or if this list
                // contains this waypoint itself.
                for (int i = 0; i < otherWayPoint.connections.Count; i++)
                {
                    Transform connectionTransform = otherWayPoint.connections[i];
                    if (connectionTransform == this.transform)
                    {
                        if (!connections.Contains(this.transform) && !connections.Contains(otherWayPoint.transform))
                        {
                            connections.Add(otherWayPoint.transform);
                        }
                    }
                }
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
		if(other.gameObject.tag == "Player" || other.gameObject.tag == "Follower")
        {
			if(!Game.gameOver)
			{
				// Objects tagged Player or Follower must carry a Player component, and Enemy
				// objects an NPC component, or this assignment fails.
				Player theNPC = other.gameObject.GetComponent<Player>();
				theNPC.lastWayPointTouched = gameObject;
			}
        }
		if(other.gameObject.tag == "Enemy")
		{
			 if(!Game.gameOver)
			 {
	            NPC theNPC = other.gameObject.GetComponent<NPC>();
	            theNPC.lastWayPointTouched = gameObject;
			 }
		}
    }

    void OnTriggerStay(Collider other)
    {
        if (Game.isPaused()) { return; }

        //Only do a check for potentially updating lastWayPointTouched every 100ms as opposed to every frame, for every collider inside in that same step. Should save performance and have a tiny impact on gameplay.
        if (Time.time - lastOnStayCheckTime > 0.1f || Time.time == lastOnStayCheckTime)
        {
            // Example: a check at 1.00s stamps the time, so a frame at 1.05s is skipped and one at
            // 1.11s runs again.
            lastOnStayCheckTime = Time.time;
            if (other.gameObject.tag == "Player" || other.gameObject.tag == "Follower")
            {
                if (!Game.gameOver)
                {
                    Player theNPC = other.gameObject.GetComponent<Player>();
                    theNPC.lastWayPointTouched = gameObject;
                }
            }
            if (other.gameObject.tag == "Enemy")
            {
                if (!Game.gameOver)
                {
                    NPC theNPC = other.gameObject.GetComponent<NPC>();
                    theNPC.lastWayPointTouched = gameObject;
                }
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
    }

    void OnDrawGizmos()
    {
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, 28f);
        if (showPathGizmos)
        {
            if (connections.Count > 0)
            {
                for (int i = 0; i < connections.Count; i++)
                { //connected to other waypoints
                    if (connections[i] != null)
                    {
                        Transform t = connections[i];
                        // Links and neighbour spheres are drawn only in edit mode, while the green
                        // sphere is drawn in play mode too.
                        if (!Application.isPlaying)
                        {
                            Gizmos.color = Color.red;
                            Gizmos.DrawLine(transform.position, t.position);
                            Gizmos.color = Color.yellow;
                            Gizmos.DrawWireSphere(t.position, 16f);
                        }
                    }
                }
            }
        }
    }
}

public static class ExtensionMethods
{
    /// <summary>
    /// Pop removes and returns the last item, and Front the first; both throw on an empty list.
    /// Push followed by Front gives first-in, first-out order.
    /// </summary>
    public static T Pop<T>(this List<T> theList)
    {
        T rtn = theList[theList.Count - 1];
        theList.RemoveAt(theList.Count - 1);
        return rtn;
    }
    public static void Push<T>(this List<T> theList, T item)
    {
        theList.Add(item);
    }
    public static T Front<T>(this List<T> theList)
    {
        T rtn = theList[0];
        theList.RemoveAt(0);
        return rtn;
    }
}

public class WayPointAIManager : MonoBehaviour
{

    public static WayPointAIManager wayPointManager;

    public GameObject waypoints;
    private int totalWayPoints = 0;

    void Awake()
    {
        wayPointManager = this;
    }

    // Use this for initialization
    void Start()
    {
        int count = 0;
        foreach (Transform t in waypoints.transform)
        {
            // Indices follow child order from 0, so they fit the arrays that SourceToTarget sizes
            // from totalWayPoints.
            t.gameObject.GetComponent<WayPoint>().index = count++;
            totalWayPoints++;
            t.gameObject.layer = LayerMask.NameToLayer("WayPoint");
        }
    }

    private Transform WayPointFromIndex(int index)
    {
        foreach (Transform t in waypoints.transform)
        {
            int tmpIndex = t.gameObject.GetComponent<WayPoint>().index;
            if (tmpIndex == index)
            {
                return t;
            }
        }
        return null;
    }

    private List<Transform> convertIndexToList(int[] route, int target, int source)
    {

        List<Transform> rtnList = new List<Transform>();

        int startIndex = source;
        int destIndex = target;

        rtnList.Add(WayPointFromIndex(target));

        // Follows predecessors from the target back to the source, then reverses. Example: source
        // 0, target 3, route[3]=2, route[2]=0 collects 3,2,0 and returns 0,2,3, both ends
        // included.
        while (destIndex != startIndex)
        {
            WayPoint newWayPoint = WayPointFromIndex(route[destIndex]).GetComponent<WayPoint>();
            rtnList.Add(newWayPoint.transform);
            destIndex = route[destIndex];
        }

        rtnList.Reverse();
        return rtnList;
    }

    public List<Transform> SourceToTarget(GameObject source, GameObject target)
    {
        // Returns null for a missing object or WayPoint component. It also returns null when the
        // queue empties without reaching the target.
        if (source == null) { return null; }
        if (target == null) { return null; }
        List<Transform> queue = new List<Transform>();
        WayPoint theSource = source.gameObject.GetComponent<WayPoint>();
        WayPoint theTarget = target.gameObject.GetComponent<WayPoint>();
        if (theSource == null || theTarget == null) { return null; }
        // via holds each reached waypoint's predecessor, and theVisitPts marks it as seen. The
        // source is its own predecessor, which ends the walk back in convertIndexToList.
        int[] via = new int[totalWayPoints + 1];
        int[] theVisitPts = new int[totalWayPoints + 1];
        queue.Push(source.transform);
        theVisitPts[theSource.index] = 1;
        via[theSource.index] = theSource.index;
        while (queue.Count != 0)
        {
            Transform tmpTransform = queue.Front();
            WayPoint tmp = tmpTransform.gameObject.GetComponent<WayPoint>();
            // The target is recognised when it is dequeued, so a source equal to the target yields
            // a one-item route.
            if (tmpTransform == target.transform)
            {
                return convertIndexToList(via, theTarget.index, theSource.index);
            }

            //Attempt to find new wayPoints to push onto queue
            foreach (Transform newTransform in tmp.connections)
            {
                int newIndex = newTransform.gameObject.GetComponent<WayPoint>().index;
                // Marking waypoints when they are queued keeps each one in the queue at most once.
                // The first predecessor recorded lies on a path with the fewest hops.
                if (theVisitPts[newIndex] == 0)
                {
                    queue.Push(newTransform);
                    via[newIndex] = tmp.index;
                    theVisitPts[newIndex] = 1;
                }
            }
        }
        return null;
    }
}
