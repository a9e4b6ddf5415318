/*
 * Makes sure the object has a Highlighter in Awake, then lights it in one color on Hover or keeps
 * it lit in another between SetOn and SetOff.
 */
using UnityEngine;

public class CSHighlighterController : MonoBehaviour {

	protected HighlightingSystem.Highlighter h;
	public Color color;
	public Color trapColor;

	// Use this for initialization
	void Awake () {

		h = GetComponent<HighlightingSystem.Highlighter> ();

		// Adding one when missing lets the other methods use h without null checks.
		if (h == null) {
			h = gameObject.AddComponent<HighlightingSystem.Highlighter> ();
		}

	}

	void Start() {
	}

	public void Hover ()
	{
		Debug.Log ("Over");
		h.On (color);

	}

	public void SetOn() {
		h.ConstantOn (trapColor);
	}

	public void SetOff() {
		h.ConstantOff ();
	}
}
