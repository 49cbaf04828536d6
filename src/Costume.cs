using UnityEngine;

/// <summary>
/// Shows a costume on a character model: when isDirty, each renderer's texture is swapped for the
/// same texture of costume costumeStringNumber ("c1".."c4"), as ParticleUpdate.UpdateMaterialsToCostume
/// does, e.g. "hero_c1_2x" with "c3" loads "Textures/hero_c3_2x". With usePrefsCostume the
/// costume is the one saved as equipped for characterName.
/// </summary>
public class Costume : MonoBehaviour {

	/// <summary>
	/// The model's renderers; filled with every renderer below this object when left empty.
	/// </summary>
	public Renderer[] renderers;
	public string characterName;
	public bool usePrefsCostume = true;
	public string costumeStringNumber = "c1";
	public bool isDirty = true;

	void Awake () {
		if (renderers == null || renderers.Length == 0) {
			renderers = GetComponentsInChildren<Renderer>(true);
		}
	}

	void Update () {
		if (isDirty) {
			isDirty = false;
			if (usePrefsCostume) {
				costumeStringNumber = "c" + SaveSystem.GetCostumeEquipped(characterName);
			}
			UpdateMaterialsToCostume(costumeStringNumber);
		}
	}

	static string CurrentCostumeIn (string name) {
		for (int i = 1; i <= 7; i++) {
			if (name.Contains("c" + i)) {
				return "c" + i;
			}
		}
		return null;
	}

	void UpdateMaterialsToCostume (string costume) {
		foreach (Renderer r in renderers) {
			if (r == null || r.material == null || r.material.mainTexture == null) {
				continue;
			}
			Texture texture = r.material.mainTexture;
			string current = CurrentCostumeIn(texture.name);
			if (current == null || current == costume) {
				continue;
			}
			Texture2D newTexture = Resources.Load("Textures/" + texture.name.Replace(current, costume)) as Texture2D;
			if (newTexture == null) {
				Debug.Log("Missing costume texture " + texture.name.Replace(current, costume));
				continue;
			}
			r.material.mainTexture = newTexture;
			Resources.UnloadAsset(texture);
		}
	}
}
