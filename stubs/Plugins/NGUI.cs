// Stand-in for the NGUI classes that the scripts name: UICamera (only its static hovered object and
// generic event handler, set by the host) and UIAnchor (a type only).
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static GameObject hoveredObject;
	public static GameObject genericEventHandler;
}

public class UIAnchor : MonoBehaviour
{
}
