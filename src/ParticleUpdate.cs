/*
 * Switches a set of renderers to a chosen costume texture. For each renderer it takes the current
 * texture name from the renderer's ResolutionAdjust component and swaps the costume tag in that
 * name. It loads the renamed texture from Resources/Textures, enables the renderer, and unloads
 * the previous texture when the name has changed. Renderers without ResolutionAdjust are logged
 * and skipped. The three wrapper methods select c1, c2 or c3.
 */
using UnityEngine;

public class ParticleUpdate : MonoBehaviour {

    public Renderer[] renderers;

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

	/// <summary>
	/// Tags are tested in order c1 to c7 and the first one found is returned. A name with no tag
	/// falls back to c1.
	/// </summary>
	string ContainsCurrentCostume( string name )
	{
		if( name.Contains("c1") )
		{
			return "c1";
		}
		if( name.Contains("c2") )
		{
			return "c2";
		}
		if( name.Contains("c3") )
		{
			return "c3";
		}
		if( name.Contains("c4") )
		{
			return "c4";
		}
		if( name.Contains("c5") )
		{
			return "c5";
		}
		if( name.Contains("c6") )
		{
			return "c6";
		}
		if( name.Contains("c7") )
		{
			return "c7";
		}
		return "c1";
	}

    public void UpdateMaterialsToCostume(string costumeStringNumber)
    {

        // An unassigned array leaves every renderer unchanged.
        if (renderers == null)
        {
            return;
        }

        foreach(Renderer renderer in renderers)
        {
            Texture texture = renderer.material.mainTexture;

            if (renderer.transform.gameObject.GetComponent<ResolutionAdjust>() == null)
            {
                Debug.Log("Missing Resolution Script For Material " + (texture != null ? texture.name : "") );
                continue;
            }
            string resolution_name = renderer.transform.gameObject.GetComponent<ResolutionAdjust>().CurrentTextureName();
            // Replace swaps every occurrence of the found tag. For example, a name containing c2
            // with costumeStringNumber c3 loads the same path with c3 in its place.
            renderer.material.mainTexture = (Texture2D)Resources.Load("Textures/" + resolution_name.Replace(ContainsCurrentCostume( resolution_name ), costumeStringNumber ));
            renderer.enabled = true;
			// Names are compared so that a texture the renderer still shows is not unloaded.
			if(texture != null && texture.name != renderer.material.mainTexture.name)
           		Resources.UnloadAsset(texture);
            
        }
    }

    public void UpdateToCostume1()
    {
        UpdateMaterialsToCostume("c1");
    }

    public void UpdateToCostume2()
    {
        UpdateMaterialsToCostume("c2");
    }

    public void UpdateToCostume3()
    {
        UpdateMaterialsToCostume("c3");
    }


}
