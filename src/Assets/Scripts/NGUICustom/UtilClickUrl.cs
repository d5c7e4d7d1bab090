/*
 * NGUI click handler that opens url through Application.OpenURL when url is set.
 */
using UnityEngine;

public class UtilClickUrl : MonoBehaviour {
	public string url = string.Empty;

	void OnClick() {
		if(!string.IsNullOrEmpty( url ) ) {
			Application.OpenURL( url );
		}
	}
}
