/*
 * Edits the draw order and depth of the splines in Draw_my.object_sel through the ORDER and DEPTH
 * sliders. Draw order is kept twice, as each spline's sibling index under Objects and as its
 * renderer's sortingOrder. OrderUpdate copies the index into the order, and OrderReset copies it
 * the other way. Reordering moves the selection back under Objects, changes sibling indices, then
 * calls OrderUpdate, which renumbers everything and parks the selection under Centr.
 * LoadChangeLayer fills the sliders with the load flag set, so the handlers skip those writes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class SliderLayer : MonoBehaviour {

	public GameObject SelectLayer;
	public GameObject Objects;
	public GameObject Centr;
	public Slider ORDER;
	public Slider DEPTH;
	
	/// <summary>
	/// Set only inside LoadChangeLayer. Assigning Slider.value fires onValueChanged, and both
	/// handlers skip their edits while this is true.
	/// </summary>
	private bool load;
	
	private Image[] col_r;
	private Image[] col_g;
	private Image[] col_b;
	private Image[] col_a;
	
	private Text[] text_ORDER;
	private Text[] text_DEPTH;
	private Text[] text_b;
	private Text[] text_a;
	
	/// <summary>
	/// Depth is divided by this to get the z position, so depth 3 gives z 1.5.
	/// </summary>
	private float size_z = 2f;

	public void OrderReset(){	
		
		var lines = Objects.GetComponentsInChildren<RageSpline>(true);
		foreach (RageSpline ch in lines)
		{
			var line_rend = ch.GetComponent<Renderer>();
			ch.transform.SetSiblingIndex(line_rend.sortingOrder);

		}
		
	}
	public void OrderUpdate(){	
		
		var lines = Objects.GetComponentsInChildren<RageSpline>(true);
		foreach (RageSpline ch in lines)
		{
			var line_rend = ch.GetComponent<Renderer>();
			line_rend.sortingOrder = ch.transform.GetSiblingIndex();
		}
		
		foreach (RageSpline ch in Draw_my.object_sel)
		{
			var line_rend = ch.GetComponent<Renderer>();
			
			
			print("PPPP "+ line_rend.sortingOrder);
			// A spline named "t" has a TextMesh child. Its renderer copies the spline's sorting
			// order and layer so the text draws together with the spline.
			if (ch.name == "t") {
				var text_mesh = ch.GetComponentInChildren<TextMesh>();
				var text_rend = text_mesh.GetComponent<Renderer>();
				text_rend.sortingOrder = line_rend.sortingOrder;
				text_rend.sortingLayerName = line_rend.sortingLayerName;
			}
			ch.transform.parent = Centr.transform;
		}
		
	}
	/// <summary>
	/// Takes the highest sortingOrder first and makes each spline the first sibling, so the lowest
	/// ends first. Orders 5 and 2 end at indices 0 and 1, with 2 first.
	/// </summary>
	void OrderBack() {
		
		
		
		Draw_my.object_sel = Draw_my.object_sel.OrderByDescending(x => x.GetComponent<Renderer>().sortingOrder).ToList();		
		
		
		foreach (RageSpline edytowany in Draw_my.object_sel)
		{
			var line_rend = edytowany.GetComponent<Renderer>();
			edytowany.transform.parent = Objects.transform;
			edytowany.transform.SetAsFirstSibling();
			
			print(edytowany.name+" pppp  "+line_rend.sortingOrder);
		}
		
		OrderUpdate();
	}
	/// <summary>
	/// Takes the lowest first and makes each spline the last sibling, so the selection moves to the
	/// end in its existing order.
	/// </summary>
	void OrderTop() {
		
		
		Draw_my.object_sel = Draw_my.object_sel.OrderBy(x => x.GetComponent<Renderer>().sortingOrder).ToList();	
		
		
		foreach (RageSpline edytowany in Draw_my.object_sel)
		{
			edytowany.transform.parent = Objects.transform;
			
			edytowany.transform.SetAsLastSibling();
		}
		
		OrderUpdate();
		
	}
	
	
	// Use this for initialization
	void Start(){
		
		Objects = GameObject.Find("Objects");
		
		SelectLayer.SetActive (false);
		
		ORDER.onValueChanged.AddListener( delegate { ValueChangeORDER(); } );
		
		text_ORDER = ORDER.transform.GetComponentsInChildren<Text>(true);
		text_ORDER[0].text = ORDER.value.ToString("#0");
		
		DEPTH.onValueChanged.AddListener( delegate { ValueChangeDEPTH(); } );
		
		text_DEPTH = DEPTH.transform.GetComponentsInChildren<Text>(true);
		text_DEPTH[0].text = DEPTH.value.ToString("#0");
	}
	
	
	void show_layer(){
		SelectLayer.SetActive (true);
		
		// When the selection sits under Centr, as OrderUpdate leaves it, it is added to the
		// children of Objects. For example, 6 children and 2 selected give 7, the last of 8
		// indices. This is set before loading so a high sortingOrder is not clamped by the old
		// maximum.
		ORDER.maxValue = (Objects.transform.childCount - 1) + Draw_my.object_sel.Count; 
		
		LoadChangeLayer();
	}
	void hide_layer(){
		SelectLayer.SetActive (false);}
	
	
	public void LoadChangeLayer() {
		
		load = true;
		
		foreach (RageSpline edytowany in Draw_my.object_sel)
			
		{
			var line_rend = edytowany.GetComponent<MeshRenderer>();
			
			ORDER.value = line_rend.sortingOrder;
			DEPTH.value = edytowany.layer;
			

			if (edytowany.name == "t") {
				var text_rend = edytowany.GetComponentInChildren<TextMesh>().GetComponent<Renderer>();
				text_rend.sortingOrder = line_rend.sortingOrder;
				text_rend.sortingLayerName = line_rend.sortingLayerName;
			}
			
		}
		
		
		load = false;
	}
	
	public void ValueChangeDEPTH() {
		
		if ((Draw_my.object_sel.Count > 0) && (!load)) {

				foreach (RageSpline edytowany in Draw_my.object_sel)
				{
					int depth = (int) DEPTH.value;
					
					// Depth 2 gives z 1. Depth -1 and 1 would give -0.5 and 0.5, but just below
					// they are replaced by -0.001 and 0.001.
					edytowany.transform.position = new Vector3(edytowany.transform.position.x,edytowany.transform.position.y,(depth / size_z ));
					
					if (depth == -1) {
						
						edytowany.transform.position = new Vector3(edytowany.transform.position.x,edytowany.transform.position.y,- 0.001f);
						
					}
					if (depth == 1) {
						
						edytowany.transform.position = new Vector3(edytowany.transform.position.x,edytowany.transform.position.y,0.001f);
						
					}
					
					
					var line_rend = edytowany.GetComponent<Renderer>();
					
					line_rend.sortingLayerName = "z "+ depth;
					
					edytowany.layer = depth ;
					
					editorF.LightZ(depth,line_rend);
					
					if (edytowany.name == "t") {
						var text_mesh = edytowany.GetComponentInChildren<TextMesh>();
						var text_rend = text_mesh.GetComponent<Renderer>();
						text_rend.sortingOrder = line_rend.sortingOrder;
						text_rend.sortingLayerName = line_rend.sortingLayerName;
					}

					// The SFPolygon stays enabled only at depth 0.
					if ( edytowany.GetComponent<SFPolygon>() ) {
						if ( DEPTH.value != 0) {
							edytowany.GetComponent<SFPolygon>().enabled = false;
						} else {
							edytowany.GetComponent<SFPolygon>().enabled = true;
						}
					}
					
				}
			
		}
		
		text_DEPTH = DEPTH.transform.GetComponentsInChildren<Text>(true);
		text_DEPTH[0].text = DEPTH.value.ToString("#0");

		
	}
	
	public void ValueChangeORDER() {
        
        
        
		if ((Draw_my.object_sel.Count > 0) && (!load)) {
			
			
			
			Draw_my.object_sel = Draw_my.object_sel.OrderBy(x => x.GetComponent<Renderer>().sortingOrder).ToList();	

			// the highest first, so each one put at the same index goes below the one before it and their order stays
			foreach (RageSpline edytowany in Enumerable.Reverse(Draw_my.object_sel))
			{
				
				var line_rend = edytowany.GetComponent<MeshRenderer>();
				edytowany.transform.parent = Objects.transform;
				// Take orders 1 and 4 with ORDER at 3. Spline 4 goes to index 3, then spline 1
				// goes to index 3 and pushes 4 to index 4. OrderUpdate then sets their
				// sortingOrder to 3 and 4.
				edytowany.transform.SetSiblingIndex((int) ORDER.value);
				line_rend.sortingOrder = (int) ORDER.value;

			}
			
			OrderUpdate();
		}
		
		text_ORDER = ORDER.transform.GetComponentsInChildren<Text>(true);
		text_ORDER[0].text = ORDER.value.ToString("#0");
		
	}
    
	// Update is called once per frame
	void Update () {
		
	}
}
