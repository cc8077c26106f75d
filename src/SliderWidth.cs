/*
 * Keeps a slider and its label in step with the outline width of the splines in
 * Draw_my.object_sel. The slider runs at twenty times the width, so a width of 0.5 shows as 10,
 * and a slider value of 10 writes back 0.5. LoadChangeWidth fills the slider from the selection,
 * and ValueChangeWIDTH writes user changes to the last selected spline.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderWidth : MonoBehaviour {

	public GameObject SelectLayer;
	public Slider WIDTH;
	private bool load;
	private float size_z = 1f;
	private Text[] text_WIDTH;
	
	// Use this for initialization
	void Start () {
		SelectLayer.SetActive (false);
		WIDTH.onValueChanged.AddListener ((float a) =>{
			ValueChangeWIDTH();
		});
		
		text_WIDTH = WIDTH.transform.GetComponentsInChildren<Text>(true);
		text_WIDTH [0].text = WIDTH.value.ToString ("#0");
}
	private void show_width(){
		
		SelectLayer.SetActive (true);
		LoadChangeWidth ();
	}
	private void hide_width(){
		
		SelectLayer.SetActive (false);
	}
	public void LoadChangeWidth()
	{
		// Setting WIDTH.value fires onValueChanged, and this flag stops that callback from writing
		// the width back during the load.
		load = true;
		foreach (RageSpline r in Draw_my.object_sel) {
			WIDTH.value = r.OutlineWidth * 20;
		}
		load = false;
	}
	public void ValueChangeWIDTH() {
		
		if (Draw_my.object_sel.Count > 0) {
			if (!load) {
				Draw_my.object_sel [Draw_my.object_sel.Count - 1].OutlineWidth = WIDTH.value * 0.05f;
				Draw_my.object_sel [Draw_my.object_sel.Count - 1].RefreshMeshInEditor(true, true, false);
			}
		}
		text_WIDTH = WIDTH.transform.GetComponentsInChildren<Text>(true);
		text_WIDTH [0].text = WIDTH.value.ToString ("#0");
	}
	// Update is called once per frame
	void Update () {
		
	}
}
