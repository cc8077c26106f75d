/*
 * Edits one mission row in the track editor: a type dropdown, a time split into minutes, seconds
 * and thousandths, a text and a count. When a field finishes editing, it stores the row's sibling
 * index in GB.index_m and sends a message to the main camera, so the receiver knows which mission
 * changed. The Load methods fill the fields from saved mission data.
 */
using CnControls;
using UnityEngine;
using UnityEngine.UI;
using System;
using Random = UnityEngine.Random;
using AssemblyCSharp;

public class SS : MonoBehaviour
{
	public InputField text_obj_mm;
	public InputField text_obj_ss;
	public InputField text_obj_ms;
	public InputField text_mission;
	public InputField text_missionN;
	public Dropdown  text_missionTip;
    public GameObject TimeMission;
    public GameObject NMission;
    

    // Use this for initialization
    void Start ()
    {
		text_obj_mm.onEndEdit.AddListener((string a) =>{
			LockInput_mm(text_obj_mm);
		});
		
		text_obj_ss.onEndEdit.AddListener((string a) =>{
			LockInput_ss(text_obj_ss);
		});
		
		text_obj_ms.onEndEdit.AddListener((string a) =>{
			LockInput_ms(text_obj_ms);
		});
		text_mission.onEndEdit.AddListener((string a) =>{
			LockInput_mission(text_mission);
		});
		text_missionN.onEndEdit.AddListener((string a) =>{
			LockInput_missionN(text_missionN);
		});

    }

	// Update is called once per frame
	void Update ()
    {
		// This runs every frame, so a seconds value above 59 is cut back to 59 as soon as it is
		// typed.
		if (string.IsNullOrEmpty (text_obj_ss.text)) {
			return;
		} else {
			if (int.Parse (text_obj_ss.text) > 59) {
				text_obj_ss.text = "59";
			}
		}
    }
    public void DeleteMission()
    {
        Destroy(this.gameObject);
        // Destroy takes effect at the end of the frame, so the sibling index can still be read
        // here.
        GB.index_m = transform.GetSiblingIndex();
        Camera.main.SendMessage("delete_mission");
    }
    public void SelectTipMission(int tip)
    {
        print("Tip " + tip);
        // Type 0 shows the time fields and any other type shows the count field.
        if (tip == 0)
        {
            TimeMission.SetActive(true);
            NMission.SetActive(false);
            
        }
        else
        {
            NMission.SetActive(true);
            TimeMission.SetActive(false);
            
        }
        GB.index_m = transform.GetSiblingIndex();
        Camera.main.SendMessage("set_mission_tip", tip);

    }
    public void LoadMissionTime(float tim)
    {
        if (tim > 0)
        {
            // Example: 75.25 seconds gives 1 minute, 15 seconds and 250 in the thousandths field, and
            // 75.05 gives 050, three digits, as Send_time reads them.
            var minutes = Mathf.FloorToInt(tim / 60.0f);
            var seconds = Mathf.FloorToInt(tim % 60.0f);
            var milliseconds = tim * 1000.0f;
            milliseconds = milliseconds % 1000;
            text_obj_mm.text = minutes.ToString();
            text_obj_ss.text = seconds.ToString();
            text_obj_ms.text = Mathf.FloorToInt(milliseconds).ToString("000");
        }
		
       
    }
    public void LoadMissionText(string txt)
    {
		
        text_mission.text = txt;
		
    }
    public void LoadMissionN(int N)
    {

        text_missionN.text = N.ToString();

    }
    public void LoadMissionTip(int tip)
    {

        text_missionTip.value = tip;

    }

	void Send_time(){
		print ("SAVE TIME " + text_obj_mm.text.Length + " index " + text_obj_ss.text.Length + " 3 " + text_obj_ms.text.Length);
		// Sends only when all three fields hold text. The thousandths are read as a decimal
		// fraction, so "01", "30" and "500" give 60 + 30 + 0.5 = 90.5 seconds.
		if (text_obj_mm.text.Length > 0 & text_obj_ss.text.Length > 0 & text_obj_ms.text.Length > 0)
		{
		int mm =  int.Parse(text_obj_mm.text) * 60;
		int ss = int.Parse(text_obj_ss.text);
		// The invariant culture keeps the point as the decimal separator whatever the device
		// locale.
		float ms = float.Parse ("0." + text_obj_ms.text, System.Globalization.CultureInfo.InvariantCulture);
		float secs = mm + ss + ms;
		GB.mission_time = secs;
		GB.index_m = transform.GetSiblingIndex();
		print ("SAVE TIME " + secs + " index " + GB.index_m);
		Camera.main.SendMessage ("set_mission_time", secs);
		}
	}

	private void LockInput_mm(InputField input)
	{
		if (input.text.Length > 0)
		{
			// Pads to three digits: "5" becomes "05" and then, still under 10, "005", while "42"
			// becomes "042".
			if (int.Parse (text_obj_mm.text) < 100) {
				int minutes = int.Parse (text_obj_mm.text);
				text_obj_mm.text = "0" + minutes;
			}
			if (int.Parse (text_obj_mm.text) < 10) {
				int minutes = int.Parse (text_obj_mm.text);
				text_obj_mm.text = "00" + minutes;
			}
			Send_time ();
			Debug.Log("Text has been entered");
		}
		else if (input.text.Length == 0)
		{ 
			Debug.Log("Main Input Empty");  
		}
		
	}
	private void LockInput_ss(InputField input)
	{
		if (input.text.Length > 0)
		{
			
			// Pads seconds to two digits, so "7" becomes "07".
			if (int.Parse (text_obj_ss.text) < 10) {
				int seconds = int.Parse (text_obj_ss.text);
				text_obj_ss.text = "0" + seconds;
			}
			Send_time ();
			Debug.Log("Text has been entered");
		}
		else if (input.text.Length == 0)
		{ 
			Debug.Log("Main Input Empty"); 
		}

		
	}
	private void LockInput_ms(InputField input)
	{
		if (input.text.Length > 0)
		{
			// The padding matters here because Send_time reads these digits after "0.": "5" padded
			// to "005" means 0.005 seconds, not 0.5.
			if (int.Parse (text_obj_ms.text) < 100) {
				int thousandths = int.Parse (text_obj_ms.text);
				text_obj_ms.text = "0" + thousandths;
			}
			if (int.Parse (text_obj_ms.text) < 10) {
				int thousandths = int.Parse (text_obj_ms.text);
				text_obj_ms.text = "00" + thousandths;
			}
			Send_time ();
			Debug.Log("Text has been entered");
		}
		else if (input.text.Length == 0)
		{ 
			Debug.Log("Main Input Empty");  
		}
		
	}

	private void LockInput_mission(InputField input)
	{
		if (input.text.Length > 0)
		{
			GB.index_m = transform.GetSiblingIndex();
			Camera.main.SendMessage ("set_mission_text", input.text);

			Debug.Log("Text has been entered");
		}
		else if (input.text.Length == 0)
		{ 
			Debug.Log("Main Input Empty");  
		}
		

	}
	private void LockInput_missionN(InputField input)
	{
		if (input.text.Length > 0)
		{
			GB.index_m = transform.GetSiblingIndex();
			print (input.text);
			// The count is sent as an integer after the row index has been set.
			int count = int.Parse (input.text);
			Camera.main.SendMessage ("set_mission_N", count);

			Debug.Log("Text has been entered");
		}
		else if (input.text.Length == 0)
		{ 
			Debug.Log("Main Input Empty");  
		}
		

	}
}
