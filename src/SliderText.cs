/*
 * Edits the alignment and font size of the TextMesh under each selected spline in
 * Draw_my.object_sel. Both sliders call ValueChangeCheck, which applies them and stores them as
 * text_alignment and text_size. LoadChangeText fills the sliders from the selection with the load
 * flag set, so that handler skips the edits.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderText : MonoBehaviour {
	public GameObject SelectLayer;
	public Slider ALIGNMENT;
	public Slider SIZE;
	public Toggle ENABLE;
	
	private bool load;
	
	private Text[] text_ALIGNMENT;
	private Text[] text_SIZE;
	
	
	
	
	
	void Start(){
		SelectLayer.SetActive (false);
		
		ALIGNMENT.onValueChanged.AddListener( delegate { ValueChangeCheck(); } );
		
		text_ALIGNMENT = ALIGNMENT.transform.GetComponentsInChildren<Text>(true);
		text_ALIGNMENT[0].text = ALIGNMENT.value.ToString("#0");
		
		SIZE.onValueChanged.AddListener( delegate { ValueChangeCheck(); } );
		
		text_SIZE = SIZE.transform.GetComponentsInChildren<Text>(true);
		text_SIZE[0].text = SIZE.value.ToString("#0");
		
	}
	
	void show_text(){
			SelectLayer.SetActive (true);
			LoadChangeText();
		
	}
	void hide_physic(){
		SelectLayer.SetActive (false);}
	
	public void LoadChangeText() {
		
		
		load = true;
		
		foreach (RageSpline edytowany in Draw_my.object_sel)
		{
			
			ALIGNMENT.value = edytowany.text_alignment;
			SIZE.value = edytowany.text_size;
			// This runs for each spline, so the label ends up showing the last spline's alignment.
			UpdateChangeText ();
		}
		
		text_SIZE = SIZE.transform.GetComponentsInChildren<Text>(true);
		text_SIZE[0].text = SIZE.value.ToString("#0");
		
		load = false;
	}
	
	
	/// <summary>
	/// Alignments 0, 1 and 2 are labelled Left, Center and Right. Any other value leaves the label
	/// as it was.
	/// </summary>
	void UpdateChangeText(){
		if ((int) ALIGNMENT.value == 0) { text_ALIGNMENT[0].text = "Left"; }
		if ((int) ALIGNMENT.value == 1) { text_ALIGNMENT[0].text = "Center"; }
		if ((int) ALIGNMENT.value == 2) { text_ALIGNMENT[0].text = "Right"; }
		
	}
	
	
	public void ValueChangeCheck() {
		
		
		if ((Draw_my.object_sel.Count > 0) && (!load)) {
			
			
			foreach (RageSpline edytowany in Draw_my.object_sel)
			{
				
				// The cast truncates, so 1.6 selects Center. Values outside 0 to 2 leave the
				// alignment unchanged.
				if ((int) ALIGNMENT.value == 0) {
					edytowany.gameObject.GetComponentInChildren<TextMesh>().alignment = TextAlignment.Left;
				}
				if ((int) ALIGNMENT.value == 1) {
					edytowany.gameObject.GetComponentInChildren<TextMesh>().alignment = TextAlignment.Center;
				}
				if ((int) ALIGNMENT.value == 2) {
					edytowany.gameObject.GetComponentInChildren<TextMesh>().alignment = TextAlignment.Right;
				}
				
				
				edytowany.gameObject.GetComponentInChildren<TextMesh>().fontSize = (int) SIZE.value;
				
				edytowany.text_alignment = (int)ALIGNMENT.value;
				edytowany.text_size = (int)SIZE.value;
				
				
			}
		}
		
		text_ALIGNMENT = ALIGNMENT.transform.GetComponentsInChildren<Text>(true);
		// For values 0 to 2, the number written here is replaced by a word when UpdateChangeText
		// runs below.
		text_ALIGNMENT[0].text = ALIGNMENT.value.ToString("#0");
		
		text_SIZE = SIZE.transform.GetComponentsInChildren<Text>(true);
		text_SIZE[0].text = SIZE.value.ToString("#0");
		
		UpdateChangeText ();
	}
}
