using UnityEngine;
using System.Collections;

/// <summary>
/// Visual effects of a character or an enemy: the hit flash, the portal teleports and the tint
/// (the shop's black silhouette). The tint goes to each renderer's material as "_TintColor": its
/// alpha is how much the model turns to the tint's colour, 0 none, 1 all (black 1 is a silhouette).
/// </summary>
public class Effects : MonoBehaviour {

	/// <summary>
	/// The model's renderers; filled with every renderer below this object when left empty.
	/// </summary>
	public Renderer[] renderers;

	public float flashTime = 0.1f;
	public GameObject teleportEffect;
	public GameObject teleportPurpleEffect;
	public float teleportEffectTime = 1.0f;

	[HideInInspector]
	public Color tintColor = new Color(0f, 0f, 0f, 0f);
	[HideInInspector]
	public bool flashing;

	void Awake () {
		if (renderers == null || renderers.Length == 0) {
			renderers = GetComponentsInChildren<Renderer>(true);
		}
		ApplyTint(tintColor);
	}

	public void SetTintColor (Color color) {
		tintColor = color;
		if (!flashing) {
			ApplyTint(tintColor);
		}
	}

	public void FlashWhite () {
		if (!gameObject.activeInHierarchy) {
			return;
		}
		StartCoroutine(Flash());
	}

	IEnumerator Flash () {
		flashing = true;
		ApplyTint(new Color(1f, 1f, 1f, 1f));
		yield return new WaitForSeconds(flashTime);
		flashing = false;
		ApplyTint(tintColor);
	}

	public void Teleport () {
		SpawnEffect(teleportEffect);
	}

	public void TeleportPurple () {
		SpawnEffect(teleportPurpleEffect);
	}

	void SpawnEffect (GameObject effect) {
		if (effect == null) {
			return;
		}
		GameObject clone = Instantiate(effect, transform.position, Quaternion.identity) as GameObject;
		clone.SetActive(true);
		Destroy(clone, teleportEffectTime);
	}

	void ApplyTint (Color color) {
		if (renderers == null) {
			return;
		}
		foreach (Renderer r in renderers) {
			if (r != null && r.material != null) {
				r.material.SetColor("_TintColor", color);
			}
		}
	}
}
