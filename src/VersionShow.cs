/*
 * Shows the "version" text resource in this Text, leaving it unchanged if absent.
 */
using UnityEngine;
using UnityEngine.UI;

public class VersionShow : MonoBehaviour {

	    void Start () {
		TextAsset version = Resources.Load ("version") as TextAsset;
		if (version)
			GetComponent<Text> ().text = version.text;
	}
      
}
