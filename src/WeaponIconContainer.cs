using UnityEngine;

/// <summary>
/// The HUD's weapon icons, one child for each weapon number.
/// </summary>
public class WeaponIconContainer : MonoBehaviour {
	public void ActivateOnly (int icon) {
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild(i).gameObject.SetActive(i == icon);
		}
	}
}
