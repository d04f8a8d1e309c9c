/*
 * Adds a child copy of a UI Text offset by X_OFFSET, Y_OFFSET with the same font and layout. The
 * copy takes the original color while the original is recolored to Colors.SHADOW, so the original
 * serves as the shadow.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextShadow : MonoBehaviour {

	Text text;
	Text shadow;

	public static float X_OFFSET = -1f;
	public static float Y_OFFSET = 2f;

	void Awake () {
		text = GetComponent<Text> (); 

		GameObject shadowGO = new GameObject ("Shadow");
		shadowGO.AddComponent (typeof(Text));
		shadow = shadowGO.GetComponent<Text> ();
		shadow.transform.SetParent (text.transform, false);
		shadow.rectTransform.sizeDelta = text.rectTransform.sizeDelta;
		shadow.rectTransform.localPosition = new Vector3 (X_OFFSET, Y_OFFSET, 0);
		shadow.text = text.text;
		shadow.font = text.font;
		shadow.fontSize = text.fontSize;
		shadow.fontStyle = text.fontStyle;
		shadow.alignment = text.alignment;
		shadow.lineSpacing = text.lineSpacing;
		shadow.verticalOverflow = text.verticalOverflow;
		shadow.horizontalOverflow = text.horizontalOverflow;
		shadow.color = text.color;
		text.color = Colors.SHADOW;
	}

	void LateUpdate () {
		// Copies only the string each frame; later style changes are not mirrored.
		shadow.text = text.text;
	}
     
}
