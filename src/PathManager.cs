/*
 * Keeps a static reference to the first PathManager whose Awake runs, so static helpers can toggle
 * the display of iTweenPath components on its children. ExecuteInEditMode makes Awake run in the
 * editor as well, which lets these helpers work there too. While no manager is set, both helpers
 * do nothing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PathManager : MonoBehaviour {

	// Use this object to easily call paths in your scene

    public static PathManager manager = null;

	// Use this for initialization
	void Awake()
	{
	     if (manager == null)
        {
            manager = this;
        }
	}
	
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    public static void HideAllPaths()
    {
        if( manager != null )
        {
            // Iterating a Transform yields only its direct children, so deeper descendants are not
            // affected.
            foreach( Transform trans in manager.transform )
            {
                iTweenPath tpath = trans.gameObject.GetComponent<iTweenPath>();
                if( tpath != null )
                {
                    tpath.displayPath = false;
                }
            }
        }
    }

    public static void DisplayPath( string pathName, bool OffOn )
    {
         if( manager != null )
        {
            foreach( Transform trans in manager.transform )
            {
                iTweenPath tpath = trans.gameObject.GetComponent<iTweenPath>();
                // Every child whose pathName matches is set, so paths that share a name all change
                // together.
                if( tpath != null && tpath.pathName == pathName)
                {
                    tpath.displayPath = OffOn;
                }
            }
        }

    }

}
