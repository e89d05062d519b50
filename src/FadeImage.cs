/*
 * Fades an image out from opaque black when it wakes, and back in on request. Both fades move
 * alpha by 5 per second and stop near the ends, at 0.05 and 0.95.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeImage : MonoBehaviour {

	Image image;
    private Text loadText;
	bool fadingIn = false;
	bool faded = false;
	bool fadingOut = true;

	void Awake () {
        image = GetComponent<Image>();
		image.color = Color.black;
        loadText = GetComponentInChildren<Text>();
	}

	void Update () {
		if (fadingOut) {
			image.color -= new Color (0, 0, 0, Time.deltaTime * 5);
			if (image.color.a <= 0.05f) {
				fadingOut = false;
				image.gameObject.SetActive (false);
			}
		}
		if (fadingIn) {
			image.color += new Color(0,0,0,Time.deltaTime*5);
			if(image.color.a >= 0.95f) {
				fadingIn = false;
				// Callers poll IsFaded to learn that the fade-in has finished; fade() sets it
				// directly.
				faded = true;
			}
		}
	}

    public void setLoadText(string text) {
        if (loadText) {
            loadText.text = text;
        }
    }

	public void StarFadingIn() {
		image.gameObject.SetActive (true);
		fadingIn = true;
	}

	public void StarFadingOut() {
		image.gameObject.SetActive (true);
		fadingOut = true;
	}
	public bool IsFaded() {
		return faded;
	}
	public void fade() {
		faded = true;
	}
}
