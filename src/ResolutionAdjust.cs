/*
 * Replaces a renderer's shared texture with the variant for tk2d's current platform, "1x", "2x" or
 * "4x". It loads the replacement from Resources under Textures/, using the current name with its
 * scale token swapped. Awake performs the swap and unloads the old texture. OnEnable and Awake
 * record the texture in use, and ScaleFactor maps the platform to a number.
 */
using UnityEngine;
using System;

public class ResolutionAdjust : MonoBehaviour {
	[HideInInspector] public Texture CurrentTexture;

	public static float ScaleFactor()
	{
		// "2x" gives 2, "4x" gives 4, and any other platform gives 1.
		if(tk2dSystem.CurrentPlatform == "2x") { return 2; }
		if(tk2dSystem.CurrentPlatform == "4x") { return 4; }
		return 1;
	}

	void OnEnable()
	{
		var renderer    = (Renderer)this.gameObject.GetComponent("Renderer");
		CurrentTexture  = renderer.sharedMaterial.mainTexture;
	}

	void Awake()
	{
		var renderer			= (Renderer)this.gameObject.GetComponent("Renderer");	
		var currentTextureName 	= renderer.sharedMaterial.mainTexture.name;
		var currentTexture     	= renderer.sharedMaterial.mainTexture;
		Texture newTexture      = null;
		
		// On a "2x" platform, a texture named "bg_1x" loads "Textures/bg_2x". A name with no scale
		// token leaves newTexture null, so nothing changes.
		if(tk2dSystem.CurrentPlatform == "1x" && !currentTextureName.Contains("1x"))
		{
			if(currentTextureName.Contains("2x"))
			{
				newTexture = (Texture)Resources.Load("Textures/" + currentTextureName.Replace("2x","1x"));
			}
			if(currentTextureName.Contains("4x"))
			{
				newTexture = (Texture)Resources.Load("Textures/" + currentTextureName.Replace("4x","1x"));
			}
		}
		if(tk2dSystem.CurrentPlatform == "2x" && !currentTextureName.Contains("2x"))
		{
			if(currentTextureName.Contains("1x"))
			{
				newTexture = (Texture)Resources.Load("Textures/" + currentTextureName.Replace("1x","2x"));
			}
			if(currentTextureName.Contains("4x"))
			{
				newTexture = (Texture)Resources.Load("Textures/" + currentTextureName.Replace("4x","2x"));
			}
		}
		if(tk2dSystem.CurrentPlatform == "4x" && !currentTextureName.Contains("4x"))
		{
			if(currentTextureName.Contains("1x"))
			{
				newTexture = (Texture)Resources.Load("Textures/" + currentTextureName.Replace("1x","4x"));
			}
			if(currentTextureName.Contains("2x"))
			{
				newTexture = (Texture)Resources.Load("Textures/" + currentTextureName.Replace("2x","4x"));
			}
		}

		renderer.enabled = true;
		// Changing sharedMaterial affects every renderer using that material. The name check keeps
		// the texture in use from being unloaded.
		if(newTexture != null && currentTextureName != newTexture.name)
		{
			var oldTexture  = currentTexture;
			renderer.sharedMaterial.mainTexture = newTexture;
			Resources.UnloadAsset(oldTexture);
		}

		CurrentTexture  = renderer.sharedMaterial.mainTexture;
	}

	public string CurrentTextureName()
	{
		var renderer 			= (Renderer)this.gameObject.GetComponent("Renderer");
		var currentTextureName 	= renderer.sharedMaterial.mainTexture.name;
		return currentTextureName;
	}
}
