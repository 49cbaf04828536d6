// Stand-in for 2D Toolkit's camera settings (tk2dCamera, tk2dCameraResolutionOverride, tk2dSystem).
// Nothing is rendered: the values are kept for the scripts to read and change.
using UnityEngine;

public class tk2dCameraResolutionOverride
{
	public enum AutoScaleMode
	{
		None
	}

	public int width = -1;
	public int height = -1;
	public float scale = 1f;
	public AutoScaleMode autoScaleMode = AutoScaleMode.None;
}

public class tk2dCamera : MonoBehaviour
{
	public int nativeResolutionWidth = 960;
	public int nativeResolutionHeight = 640;
	public tk2dCameraResolutionOverride[] resolutionOverride = new tk2dCameraResolutionOverride[] { new tk2dCameraResolutionOverride () };
}

public static class tk2dSystem
{
	// The asset platform in use: "1x", "2x" or "4x".
	public static string CurrentPlatform = "2x";
}
