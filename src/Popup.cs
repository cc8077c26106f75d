/*
 * The popup window: on the menu's UI object, the editor camera and the game camera. show_popup gets
 * {text, left, middle, right}; the window shows the text and each button whose label is not empty.
 * okay and no close it and take the scene's blur off, unless the on-screen keyboard is still open
 * behind it; yes closes it and carries out the question that was asked. nologin shows the please-login
 * message.
 */
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;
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

	void press (int i) {
		PopupWindow.SetActive(false);
		if (PopupButtons[i].GetComponentInChildren<Text>(true).text == "yes") {
			yes();
		} else if (!GetComponent<Keyboard17>() || !GetComponent<Keyboard17>().KeyboardGroup.activeSelf) {
			SendMessage("Delete_blur", SendMessageOptions.DontRequireReceiver);
		}
	}

	// each question asked with a yes button is carried out here, by its text
	void yes () {
		string levels = Application.persistentDataPath + "/levels/";
		if (question == "Are you sure want to remove this level?") {
			File.Delete(levels + GB.LevelName);
			File.Delete(levels + GB.LevelName + ".jpg");
			SendMessage("del_level");
		}
		// rename or duplicate onto a level that exists: the new name is still in the keyboard's field
		if (question == "Are you sure want to overwrite level with the same name?") {
			string name = Regex.Replace(GetComponent<Keyboard17>().active_field.text, " ", "_");
			if (GB.keyboard_tip == "rename level") {
				File.Delete(levels + name);
				File.Delete(levels + name + ".jpg");
				File.Move(levels + GB.LevelName, levels + name);
				File.Move(levels + GB.LevelName + ".jpg", levels + name + ".jpg");
			} else {
				File.Copy(levels + GB.LevelName, levels + name, true);
				File.Copy(levels + GB.LevelName + ".jpg", levels + name + ".jpg", true);
			}
			GB.LevelName = name;
			SendMessage("Delete_blur");
		}
		// the author's own level in the game: remove it from the community, then back to the list as Exit does
		if (question == "Are you sure want to remove level from community?") {
			StartCoroutine(del_community("http://levels.example/api/del_lev.php?l=" + GB.LevelName + "&n=" + GB.Login));
		}
	}

	IEnumerator del_community (string url) {
		WWW www = new WWW(url);
		yield return www;
		if (www.error == null && www.text == "true") {
			SendMessage("Exit");
		} else {
			show_popup(new object[] { "There was a problem communicating with servers. Try again later", string.Empty, "okay", string.Empty });
		}
	}
}
