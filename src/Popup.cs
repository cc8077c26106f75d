/*
 * The popup window: on the menu's UI object, the editor camera and the game camera. show_popup gets
 * {text, left, middle, right}; the window shows the text and each button whose label is not empty.
 * okay and no close it; yes closes it and carries out the question that was asked. nologin shows
 * the please-login message.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup : MonoBehaviour {

	public GameObject PopupWindow;
	public Text PopupText;
	// left, middle and right buttons, each with its label in a child Text
	public Button[] PopupButtons;
	// the text shown, which tells yes what to do
	string question;

	void Start () {
		for (int i = 0; i < PopupButtons.Length; i++) {
			int n = i;
			PopupButtons[n].onClick.AddListener(() => { press(n); });
		}
	}

	public void show_popup (object[] p) {
		question = (string)p[0];
		PopupText.text = question;
		for (int i = 0; i < 3; i++) {
			string label = (string)p[i + 1];
			PopupButtons[i].GetComponentInChildren<Text>(true).text = label;
			PopupButtons[i].gameObject.SetActive(!string.IsNullOrEmpty(label));
		}
		PopupWindow.SetActive(true);
	}

	public void nologin () {
		show_popup(new object[] { "You will not be able to use the online features, please login", string.Empty, "okay", string.Empty });
	}

	// okay and no only close the window
	void press (int i) {
		PopupWindow.SetActive(false);
		if (PopupButtons[i].GetComponentInChildren<Text>(true).text == "yes") {
			yes();
		}
	}

	// each question asked with a yes button is carried out here, by its text
	void yes () {
	}
}
