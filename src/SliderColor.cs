/*
 * The colour panel of the editor. The four sliders (0..1, shown as 0..255) edit the colour of
 * ColorButton, the colour new shapes are drawn with, and a change is put on the selection: the fill,
 * the outline for lines, the SFLight colour for lights and the TextMesh colour for texts.
 * show_color starts from the colour of the last selected shape; LoadChangeColor fills the sliders
 * from ColorButton (a preset, the pipette, a loaded level).
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderColor : MonoBehaviour {

	public GameObject SelectColor;
	public Image ColorButton;
	public Slider R;
	public Slider G;
	public Slider B;
	public Slider A;

	private bool load;

	private Text[] text_r;
	private Text[] text_g;
	private Text[] text_b;
	private Text[] text_a;

	void Start () {

		SelectColor.SetActive (false);

		R.onValueChanged.AddListener( delegate { ValueChangeColor(); } );
		G.onValueChanged.AddListener( delegate { ValueChangeColor(); } );
		B.onValueChanged.AddListener( delegate { ValueChangeColor(); } );
		A.onValueChanged.AddListener( delegate { ValueChangeColor(); } );
	}

	void show_color(){
		SelectColor.SetActive (true);

		if (Draw_my.object_sel.Count > 0) {
			RageSpline rs = Draw_my.object_sel[Draw_my.object_sel.Count - 1];
			ColorButton.color = rs.GetFillColor1();
			if (rs.name == "l" || rs.name == "l_edit") { ColorButton.color = rs.GetOutlineColor1(); }
			if (rs.name == "s") { ColorButton.color = rs.GetComponent<SFLight>().color; }
		}

		LoadChangeColor();
	}
	void hide_color(){
		SelectColor.SetActive (false);}

	public void LoadChangeColor() {

		load = true;

		Color c = ColorButton.color;
		R.value = c.r;
		G.value = c.g;
		B.value = c.b;
		A.value = c.a;

		load = false;

		ShowValues();
	}

	public void ValueChangeColor() {

		if (load) { return; }

		Color c = new Color(R.value, G.value, B.value, A.value);
		ColorButton.color = c;

		foreach (RageSpline edytowany in Draw_my.object_sel)
		{
			if (edytowany.name == "l" || edytowany.name == "l_edit") {
				edytowany.SetOutlineColor1(c);
			} else {
				edytowany.SetFillColor1(c);
			}
			if (edytowany.name == "s") {
				edytowany.GetComponent<SFLight>().color = c;
			}
			if (edytowany.name == "t") {
				edytowany.GetComponentInChildren<TextMesh>().color = c;
			}
			edytowany.RefreshMeshInEditor(true, true, false);
		}

		ShowValues();
	}

	void ShowValues(){
		text_r = R.transform.GetComponentsInChildren<Text>(true);
		text_g = G.transform.GetComponentsInChildren<Text>(true);
		text_b = B.transform.GetComponentsInChildren<Text>(true);
		text_a = A.transform.GetComponentsInChildren<Text>(true);
		text_r[0].text = (R.value * 255).ToString("#0");
		text_g[0].text = (G.value * 255).ToString("#0");
		text_b[0].text = (B.value * 255).ToString("#0");
		text_a[0].text = (A.value * 255).ToString("#0");
	}
}
