using UnityEngine;

/// <summary>
/// Shows a costume on a character model: when isDirty, the model's ParticleUpdate swaps each of its
/// renderers' textures for the same texture of costume costumeStringNumber ("c1".."c4"). With
/// usePrefsCostume the costume is the one saved as equipped for characterName.
/// </summary>
public class Costume : MonoBehaviour {

	public string characterName;
	public bool usePrefsCostume = true;
	public string costumeStringNumber = "c1";
	public bool isDirty = true;

	void Update () {
		if (isDirty) {
			isDirty = false;
			if (usePrefsCostume) {
				costumeStringNumber = "c" + SaveSystem.GetCostumeEquipped(characterName);
			}
			GetComponent<ParticleUpdate>().UpdateMaterialsToCostume(costumeStringNumber);
		}
	}
}
