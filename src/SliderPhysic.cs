/*
 * Edits the physics and lighting settings of the selected splines in Draw_my.object_sel. Every
 * slider and both toggles call ValueChangeCheck, which writes all of the controls to each selected
 * spline at once. That covers the stored fields, the shadow polygon, the material shader, the mesh
 * density and the collider material. LoadChangePhysic copies the selection into the controls with
 * the load flag set, so those writes are skipped. The shadow and light fields store 0 for on and 1
 * for off.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderPhysic : MonoBehaviour {
	public GameObject SelectPhysic;
	
	public Slider MASS;
	public Slider FRICTION;
	public Slider BOUNCE;
	public Slider SMOOTH;
	public Slider ROTATE;
	public Slider COLLISION;
	public Toggle SHADOW;
	public Toggle LIGHT;
	
	private bool load;
	
	private Text[] text_MASS;
	private Text[] text_FRICTION;
	private Text[] text_BOUNCE;
	
	private Text[] text_SMOOTH;
	private Text[] text_ROTATE;
	
	private Text[] text_COLLISION;
	// Use this for initialization
	void Start () {
		
		SelectPhysic.SetActive (false);
		
		MASS.onValueChanged.AddListener( delegate { ValueChangeCheck(); } );
		
		text_MASS = MASS.transform.GetComponentsInChildren<Text>(true);
		text_MASS[0].text = MASS.value.ToString("#0");
		
		FRICTION.onValueChanged.AddListener( delegate { ValueChangeCheck(); } );
		
		text_FRICTION = FRICTION.transform.GetComponentsInChildren<Text>(true);
		text_FRICTION[0].text =  FRICTION.value.ToString("#0");
		
		BOUNCE.onValueChanged.AddListener( delegate { ValueChangeCheck(); } );
		
		text_BOUNCE = BOUNCE.transform.GetComponentsInChildren<Text>(true);
		text_BOUNCE[0].text = BOUNCE.value.ToString("#0");
		
		
		
		
		COLLISION.onValueChanged.AddListener( delegate { ValueChangeCheck(); } );
		
		SMOOTH.onValueChanged.AddListener( delegate { ValueChangeCheck(); } );
		
		text_SMOOTH = SMOOTH.transform.GetComponentsInChildren<Text>(true);
		text_SMOOTH[0].text = ( SMOOTH.value).ToString("#0");
		
		ROTATE.onValueChanged.AddListener( delegate { ValueChangeCheck(); } );
		
		text_ROTATE = ROTATE.transform.GetComponentsInChildren<Text>(true);
		text_ROTATE[0].text = ( ROTATE.value).ToString("#0");
		
		text_COLLISION = COLLISION.transform.GetComponentsInChildren<Text>(true);
		text_COLLISION[0].text = ( COLLISION.value).ToString("#0");
		
		SHADOW.onValueChanged.AddListener( delegate { ValueChangeCheck(); } );
		
		
		LIGHT.onValueChanged.AddListener( delegate { ValueChangeCheck(); } );
		
	}
	
	void show_physic(){
		SelectPhysic.SetActive (true);
		
		LoadChangePhysic();
		
	}
	void hide_physic(){
		SelectPhysic.SetActive (false);}
	
	public void LoadChangePhysic() {
		
		
		load = true;
		
		foreach (RageSpline edytowany in Draw_my.object_sel)
		{
			
			MASS.value = edytowany.mass;
			FRICTION.value = edytowany.friction;
			BOUNCE.value = edytowany.bounce;
			
			COLLISION.value = edytowany.coll;
			
			SMOOTH.value = edytowany.VertexDensity;
			ROTATE.value = edytowany.rot;
			
			if (edytowany.shadow == 0) {
				SHADOW.isOn = true;
			} else {
				SHADOW.isOn = false;
			}
			if (edytowany.light == 0) {
				LIGHT.isOn = true;
			} else {
				LIGHT.isOn = false;
			}
			
			
		}
		
		// A mass of 0 is labelled "Static" instead of a number.
		if (MASS.value  == 0) {
			text_MASS[0].text = "Static"; }
		
		load = false;
	}
	
	public void ValueChangeCheck() {
		
		
		
		
		if ((Draw_my.object_sel.Count > 0) && (!load)) {
			
			foreach (RageSpline edytowany in Draw_my.object_sel)
			{

				// Slider values are truncated before storing, so 2.9 stores 2.
				edytowany.mass = (int) MASS.value;
				edytowany.friction = (int) FRICTION.value;
				edytowany.bounce = (int)BOUNCE.value;

				edytowany.coll = (int) COLLISION.value;

				// An SFPolygon is added on demand from the collider's vertices, so the shadow
				// toggle below always has one to switch.
				var poli = edytowany.GetComponent<SFPolygon>();
				if (poli == null) {
					poli = edytowany.gameObject.AddComponent<SFPolygon>();
					poli._CopyVertsFromCollider();

					
				}
				
				if (SHADOW.isOn) {
					edytowany.shadow = 0;
					
					edytowany.GetComponent<SFPolygon>().enabled = true;
					
					
				} else {
					edytowany.shadow = 1;
					
					edytowany.GetComponent<SFPolygon>().enabled = false;
					
				}
				
				// Renderer.material is an instance per renderer. It is destroyed before a new
				// Material is assigned, so each change does not leave the old one behind.
				Destroy(edytowany.GetComponent<Renderer>().material);
				if (LIGHT.isOn) {
					edytowany.light = 0;
					
					edytowany.GetComponent<Renderer>().material = new Material (Shader.Find("Sprites/SFSoftShadow"));
				} else {
					edytowany.GetComponent<Renderer>().material = new Material (Shader.Find("Sprites/SFSoftShadowNoLight"));
					edytowany.light = 1;
				}

				edytowany.VertexDensity = (int) SMOOTH.value;

				// The mesh is rebuilt after VertexDensity takes the SMOOTH value.
				edytowany.RefreshMeshInEditor(true,true, false);
				
				
				edytowany.rot = (int) ROTATE.value;

				// The message goes to the components on this panel's own GameObject, once for each
				// selected spline.
				base.SendMessage("update_line_mes");
				
				var collider_2d = edytowany.GetComponent<PolygonCollider2D>();
				
				// The sharedMaterial is edited in place, so any other collider using the same
				// PhysicsMaterial2D changes too.
				var physicsmaterial2D = collider_2d.sharedMaterial;
				
				// Friction grows with the square of the slider: 5 gives 0.25 and 10 gives 1. For
				// bounce, 50 gives a bounciness of 1.
				physicsmaterial2D.friction = edytowany.friction * edytowany.friction * 0.01f;
				physicsmaterial2D.bounciness = edytowany.bounce * 0.02f;
				
				// Disabling and re-enabling the collider makes it pick up the edited material
				// values.
				collider_2d.enabled = false;
				collider_2d.enabled = true;
				
			}
			
		} 
		
		text_MASS = MASS.transform.GetComponentsInChildren<Text>(true);
		text_MASS[0].text = MASS.value.ToString("#0");
		if (MASS.value  == 0) {
			text_MASS[0].text = "Static"; }
		
		
		text_FRICTION = FRICTION.transform.GetComponentsInChildren<Text>(true);
		text_FRICTION[0].text = FRICTION.value.ToString("#0");
		
		text_BOUNCE = BOUNCE.transform.GetComponentsInChildren<Text>(true);
		text_BOUNCE[0].text = BOUNCE.value.ToString("#0");
		
		text_SMOOTH = SMOOTH.transform.GetComponentsInChildren<Text>(true);
		text_SMOOTH[0].text = SMOOTH.value.ToString("#0");
		
		text_ROTATE = ROTATE.transform.GetComponentsInChildren<Text>(true);
		text_ROTATE[0].text = ROTATE.value.ToString("#0");
		
		text_COLLISION = COLLISION.transform.GetComponentsInChildren<Text>(true);
		text_COLLISION[0].text = COLLISION.value.ToString("#0");
		
		// Collision codes 0 to 3 replace the number with All, No, Player or Objects. Other values
		// keep the number.
		if (COLLISION.value  == 0) {
			text_COLLISION[0].text = "All"; }
		
		if (COLLISION.value  == 1) {
			text_COLLISION[0].text = "No"; }
		
		if (COLLISION.value  == 2) {
			text_COLLISION[0].text = "Player"; }
		
		if (COLLISION.value  == 3) {
			text_COLLISION[0].text = "Objects"; }
		
	}
	
	
	// Update is called once per frame
	void Update () {
		
	}
}
