/*
 * Edits the size, intensity and kind of the selected lights in Draw_my.object_sel. The WIDTH,
 * HEIGHT and INTENSITY sliders all feed ValueChangeCheck. It writes every slider to each selected
 * spline's RectTransform, its SFLight and its stored fields. The two toggles set the kind: point
 * (tip 0) or spot (tip 1). LoadChangeLight copies the selection back into the controls with the
 * load flag set, so the handlers skip those writes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderLight : MonoBehaviour {
	public GameObject SelectLayer;
	
	public Toggle POINTLIGHT;
	public Toggle SPOTLIGHT;
	public Slider WIDTH;
	public Slider HEIGHT;
	public Slider INTENSITY;
	
	public Texture2D PointSprite;
	public Texture2D SpotSprite;
	
	private bool load;
	
	private Text[] text_WIDTH;
	private Text[] text_HEIGHT;
	private Text[] text_INTENSITY;
	
	
	// Use this for initialization
	void Start () {
		
		SelectLayer.SetActive (false);
		
		WIDTH.onValueChanged.AddListener( delegate { ValueChangeCheck(); } );
		
		text_WIDTH = WIDTH.transform.GetComponentsInChildren<Text>(true);
		text_WIDTH[0].text = WIDTH.value.ToString("#0");
		
		HEIGHT.onValueChanged.AddListener( delegate { ValueChangeCheck(); } );
		
		text_HEIGHT = HEIGHT.transform.GetComponentsInChildren<Text>(true);
		text_HEIGHT[0].text = HEIGHT.value.ToString("#0");
		
		INTENSITY.onValueChanged.AddListener( delegate { ValueChangeCheck(); } );
		
		text_INTENSITY = INTENSITY.transform.GetComponentsInChildren<Text>(true);
		text_INTENSITY[0].text = INTENSITY.value.ToString("#0");
		
		POINTLIGHT.onValueChanged.AddListener( delegate { ValueChangeCheckPoint(); } );
		
		SPOTLIGHT.onValueChanged.AddListener( delegate { ValueChangeCheckSpot(); } );
		
	}
	
	void show_light(){
		SelectLayer.SetActive (true);
		
		LoadChangeLight();
		
	}
	void hide_physic(){
		SelectLayer.SetActive (false);}
	
	public void LoadChangeLight() {
		
		
		load = true;
		
		foreach (RageSpline edytowany in Draw_my.object_sel)
			
		{
			
			WIDTH.value = edytowany.width;
			HEIGHT.value = edytowany.height;
			
			// The slider shows intensity times ten. A stored 0.5 shows as 5, and ValueChangeCheck
			// multiplies by 0.1 on the way back.
			INTENSITY.value = (edytowany.intensity * 10);
			
			// Only a spline named "s" gets its cookie, pivot and toggle marks set here. Tip 0
			// means point, and any other value means spot.
			if (edytowany.name == "s") {
				if (edytowany.tip == 0) {
					edytowany.gameObject.GetComponent<SFLight>().cookieTexture = PointSprite;
					edytowany.gameObject.GetComponent<RectTransform>().pivot = new Vector2(0.5f,0.5f);
					
					// The second Image found under each toggle is shown for the active kind and
					// hidden for the other.
					POINTLIGHT.GetComponentsInChildren<Image>()[1].enabled = true;
					SPOTLIGHT.GetComponentsInChildren<Image>()[1].enabled = false;
					
				} else {
					edytowany.gameObject.GetComponent<SFLight>().cookieTexture = SpotSprite;
					// Spot lights pivot on the left edge at mid height, while point lights pivot
					// on the centre.
					edytowany.gameObject.GetComponent<RectTransform>().pivot = new Vector2(0f,0.5f);
					
					SPOTLIGHT.GetComponentsInChildren<Image>()[1].enabled = true;
					POINTLIGHT.GetComponentsInChildren<Image>()[1].enabled = false;
					
				}
				
			}
			
			print("POINT tip"+edytowany.tip);
		}
		
		load = false;
	}
	
	
	public void ValueChangeCheckPoint() {
		
		if ((Draw_my.object_sel.Count > 0) && (!load)) {
			
			
			foreach (RageSpline edytowany in Draw_my.object_sel)
			{
				
				edytowany.gameObject.GetComponent<SFLight>().cookieTexture = PointSprite;
				
				edytowany.gameObject.GetComponent<RectTransform>().pivot = new Vector2(0.5f,0.5f);
				
				// The editor icon is loaded from Resources for each selected spline and replaces
				// the texture of its MeshRenderer material.
				var icon =  Resources.Load("Sprites/editor/Button_light", typeof(Texture)) as Texture;
				edytowany.gameObject.GetComponent<MeshRenderer>().material.mainTexture = icon;
				
				
				edytowany.tip = 0;
				
			}
			
			// Setting isOn fires the toggle's onValueChanged, so this method runs once more. That
			// second run finds the toggle already on and goes no further.
			if (!POINTLIGHT.isOn) {
				POINTLIGHT.isOn = true;
				
				POINTLIGHT.GetComponentsInChildren<Image>()[1].enabled = true;
				SPOTLIGHT.GetComponentsInChildren<Image>()[1].enabled = false;
			}
			
			
			print("POINT");
		}
	}
	public void ValueChangeCheckSpot() {
		
		if ((Draw_my.object_sel.Count > 0) && (!load)) {
			
			
			foreach (RageSpline edytowany in Draw_my.object_sel)
			{
				
				edytowany.gameObject.GetComponent<SFLight>().cookieTexture = SpotSprite;
				
				edytowany.gameObject.GetComponent<RectTransform>().pivot = new Vector2(0f,0.5f);
				
				var icon =  Resources.Load("Sprites/editor/Button_spot", typeof(Texture)) as Texture;
				edytowany.gameObject.GetComponent<MeshRenderer>().material.mainTexture = icon;
				
				edytowany.tip = 1;
				
			}
			
			
			if (!SPOTLIGHT.isOn) {
				SPOTLIGHT.isOn = true;
				
				SPOTLIGHT.GetComponentsInChildren<Image>()[1].enabled = true;
				POINTLIGHT.GetComponentsInChildren<Image>()[1].enabled = false;
			}
			
			print("SPOT");
		}
	}
	public void ValueChangeCheck() {
		
		if ((Draw_my.object_sel.Count > 0) && (!load)) {
			
			
			foreach (RageSpline edytowany in Draw_my.object_sel)
			{

				// All three sliders are applied together, whichever one moved. The stored width
				// and height are truncated, so 12.7 sizes the rect to 12.7 but stores 12.
				edytowany.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(WIDTH.value, HEIGHT.value);
				
				edytowany.width = (int) WIDTH.value;
				edytowany.height = (int) HEIGHT.value;

				edytowany.gameObject.GetComponent<SFLight>().intensity = INTENSITY.value * 0.1f;

				edytowany.intensity = INTENSITY.value * 0.1f;

			}
		}
		
		// Labels are refreshed even when nothing is selected or load is set.
		text_INTENSITY = INTENSITY.transform.GetComponentsInChildren<Text>(true);
		text_INTENSITY[0].text = INTENSITY.value.ToString("#0");
		
		text_WIDTH = WIDTH.transform.GetComponentsInChildren<Text>(true);
		text_WIDTH[0].text = WIDTH.value.ToString("#0");
		
		text_HEIGHT = HEIGHT.transform.GetComponentsInChildren<Text>(true);
		text_HEIGHT[0].text = HEIGHT.value.ToString("#0");
		
	}
}
