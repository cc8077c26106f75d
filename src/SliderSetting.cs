/*
 * The level settings panel of the editor: the values Draw_my.Save keeps for the whole level. LIGHT
 * is the level's light (GB.Light, sent on to SetLight), GRID the grid step (GB.Grid), B_COL turns the
 * plain background colour on, which hides the weather (GB.b_col_on, then SelectPogoda), and
 * BACKGROUND gives the camera's background the colour of ColorButton.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderSetting : MonoBehaviour {

	public GameObject SelectSetting;
	public Slider LIGHT;
	public Slider GRID;
	public Toggle B_COL;
	public Button BACKGROUND;
	public Image ColorButton;

	private bool load;

	private Text[] text_LIGHT;
	private Text[] text_GRID;

	void Start () {

		SelectSetting.SetActive (false);

		LIGHT.onValueChanged.AddListener( delegate { ValueChangeSetting(); } );
		GRID.onValueChanged.AddListener( delegate { ValueChangeSetting(); } );
		B_COL.onValueChanged.AddListener( delegate { ValueChangeSetting(); } );
		BACKGROUND.onClick.AddListener(SetBackground);
	}

	void show_setting(){
		SelectSetting.SetActive (true);

		load = true;
		LIGHT.value = GB.Light;
		GRID.value = GB.Grid;
		B_COL.isOn = GB.b_col_on;
		load = false;

		ShowValues();
	}
	void hide_setting(){
		SelectSetting.SetActive (false);}

	public void ValueChangeSetting() {

		if (load) { return; }

		GB.Light = LIGHT.value;
		SendMessage("SetLight", GB.Light);

		GB.Grid = GRID.value;

		GB.b_col_on = B_COL.isOn;
		SendMessage("SelectPogoda");

		ShowValues();
	}

	public void SetBackground() {
		Color c = ColorButton.color;
		Camera.main.backgroundColor = new Color(c.r, c.g, c.b, 1);
	}

	void ShowValues(){
		text_LIGHT = LIGHT.transform.GetComponentsInChildren<Text>(true);
		text_LIGHT[0].text = LIGHT.value.ToString("0.00");
		text_GRID = GRID.transform.GetComponentsInChildren<Text>(true);
		text_GRID[0].text = GRID.value.ToString("0.0");
	}
}
