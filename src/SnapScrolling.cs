/*
 * Builds a horizontal level picker from a list of level names and snaps it to one panel at a time.
 * StartLoad creates a panel per level with its preview, writes a best-result file for any level
 * lacking one and marks locked levels. Scrolling and SelectPage record where a drag began and step
 * the selected panel once the drag passes 150 units. FixedUpdate scales each panel by its distance
 * from the view and eases the content to the selected panel once dragging stops and speed is low.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using UnityEngine.UI;

public class SnapScrolling : MonoBehaviour
{
    [Header("Controllers")]
    public int panCount;
    [Range(0,500)]
    public int panOffset;
    [Range(0, 20)]
    public float snapSpeed;
    [Range(0, 10)]
    public float scaleOffset;
    [Range(1, 20)]
    public float scaleSpeed;
    [Range(100, 2000)]
    public float scrollinertia;

    [Header("Other Objects")]
    public GameObject panPrefab;
    public ScrollRect scrollRect;
	public GameObject UIManager;

    private GameObject[] instPans;
    private Vector2[] pansPos;
    private Vector2[] pansScale;

    private RectTransform contentRect;
    private Vector2 contentVector;

    private int selectedPanID;
    private bool isScrolling;
	private bool ButtonTap;
	private bool LevelAdd;
	private bool delay;
	private float pos_save;


	private string[] level_listL = new string[0];
	private void StartLoad (string[] level_list)
	{
		selectedPanID = 0;
		level_listL = level_list;
		scrollRect.transform.localScale = new Vector3 (0.7f, 0.7f, 0.7f);
		delay = false;
		panCount = level_list.Length;
		contentRect = GetComponent<RectTransform>();
		instPans = new GameObject[panCount];
		pansPos = new Vector2[panCount];
		pansScale = new Vector2[panCount];
		// openCount counts open levels: the first level always adds one, and each level whose b is
		// above zero adds one more. Example: if the first has b 5 and the second b 0, openCount is 2,
		// so the second stays open and later levels with b 0 get locked.
		int openCount = 0;
		for (int i = 0; i < panCount; i++)
		{
			instPans[i] = Instantiate(panPrefab, transform, false);
			instPans [i].name = "L" + i;
			Text[] textName = instPans [i].transform.GetComponentsInChildren<Text> ();
			string name_level = Regex.Replace(level_list [i], "_", " ");
			textName [0].text = name_level;
			string name_old = level_list[i];
			// Copies for the closure, so each button passes its own name and index rather than the
			// loop's final values.
			int sav_count = i;
			Button btn = instPans [i].GetComponent<Button> ();
			btn.onClick.AddListener ((() => {
				GoLevel (name_old, sav_count);
			}));
			RawImage[] pictTrack = instPans [i].transform.GetComponentsInChildren<RawImage> (true);
			textName [0].gameObject.transform.localPosition = new Vector3 (textName [0].gameObject.transform.localPosition.x, textName [0].gameObject.transform.localPosition.y - 14, textName [0].gameObject.transform.localPosition.z);
			Texture2D new_photo = Resources.Load<Texture2D>("Levels/" + level_list [i]);
			pictTrack[0].texture = new_photo;
			
			if (System.IO.File.Exists (Application.persistentDataPath + "/best/" +  level_list [i])) {
				byte [] compressed = System.IO.File.ReadAllBytes (Application.persistentDataPath + "/best/" + level_list [i]);
				byte[] decompressed = LZMAtools.DecompressLZMAByteArrayToByteArray (compressed);
				string json = System.Text.Encoding.UTF8.GetString (decompressed);
				SaveBestClass best = new SaveBestClass ();
				JsonUtility.FromJsonOverwrite (json, best);
				if (i == 0) {
					openCount++;
				}
				if (best.b > 0 ) {
					openCount++;
				}
			}
			else {
				// A missing best-result file is written with default values, so the second loop
				// finds a file for every level.
				SaveBestClass best = new SaveBestClass ();
				string json_best = JsonUtility.ToJson (best);
				byte[] bytes_best = System.Text.Encoding.UTF8.GetBytes (json_best);
				byte[] bytes_jz_best = LZMAtools.CompressByteArrayToLZMAByteArray (bytes_best);

			System.IO.File.WriteAllBytes (Application.persistentDataPath + "/best/" + level_list [i],  bytes_jz_best);
				if (i == 0) {
					openCount++;
				}
			}
			if (i != 0)
			{
				// Each panel sits one prefab width plus panOffset right of the previous one.
				// pansPos holds the negated position, so content anchored at pansPos[i] centres
				// panel i, and pansPos[0] stays zero.
				instPans[i].transform.localPosition = new Vector2(instPans[i - 1].transform.localPosition.x + panPrefab.GetComponent<RectTransform>().sizeDelta.x + panOffset, instPans[i].transform.localPosition.y);
				pansPos[i] = -instPans[i].transform.localPosition;
			}
		}
		print ("open_level " + openCount);
		for (int z = 0; z < panCount; z++) {
			if (System.IO.File.Exists (Application.persistentDataPath + "/best/" +  level_list [z])) {
				byte [] compressed = System.IO.File.ReadAllBytes (Application.persistentDataPath + "/best/" + level_list [z]);
				byte[] decompressed = LZMAtools.DecompressLZMAByteArrayToByteArray (compressed);
				string json = System.Text.Encoding.UTF8.GetString (decompressed);
				SaveBestClass best = new SaveBestClass ();
				JsonUtility.FromJsonOverwrite (json, best);
				// Image index 1 under a panel is the lock mark, and GoLevel refuses a level while
				// its mark is active.
				if (best.b == 0 & z > openCount-1) {
					Image[] pictTrack2 = instPans [z].transform.GetComponentsInChildren<Image> (true);
					pictTrack2 [1].gameObject.SetActive (true);
				}
				if (level_list [z] == "Wunomol") {
					Image[] pictTrack2 = instPans [z].transform.GetComponentsInChildren<Image> (true);
					pictTrack2 [3].gameObject.SetActive (true);
				}
			}
		}
		LevelAdd = true;
		print ("Start LOAD");
		Invoke ("TimerDelay", 0.3f);
    }
	public void TimerDelay()
	{
		delay = true;
	}

	public void GoLevel(string levName, int index)
	{
        if(GB.LevelMenu != "playgame" & GB.LevelMenu != "challenge") { return; }
		
		byte [] compressed = System.IO.File.ReadAllBytes (Application.persistentDataPath + "/best/" + levName);
		byte[] decompressed = LZMAtools.DecompressLZMAByteArrayToByteArray(compressed);
		string json = System.Text.Encoding.UTF8.GetString(decompressed);
		SaveBestClass best = new SaveBestClass ();
		JsonUtility.FromJsonOverwrite (json, best);
		Image[] pictTrack2 = instPans[index].transform.GetComponentsInChildren<Image>(true);
		
		if (!pictTrack2[1].gameObject.activeSelf) {
            UIManager.SendMessage ("SelStoryLevel", levName);
			}

    }

    private void FixedUpdate()
    {
		bool _ButtonTap = true;
		if (LevelAdd) {
			// At either end of the strip, and while not dragging, inertia is switched off so the
			// snap below takes over from momentum.
			if (contentRect.anchoredPosition.x >= pansPos [0].x  && !isScrolling || contentRect.anchoredPosition.x <= pansPos [pansPos.Length - 1].x && !isScrolling) {
					scrollRect.inertia = false;
				}
		
			float nearestPos = float.MaxValue;
			for (int i = 0; i < panCount; i++)
			{
				float distance = Mathf.Abs(contentRect.anchoredPosition.x - pansPos[i].x);
				if (distance < nearestPos && !ButtonTap)
				{
					nearestPos = distance;
				}
				if(ButtonTap == _ButtonTap && !isScrolling )
				{
					nearestPos = distance;
				}
				if(isScrolling)
				{
					ButtonTap = false;
				}
				// The target scale is scaleOffset·panOffset/distance, clamped to 0.5–1 and raised
				// by 0.3. Example: panOffset 100, scaleOffset 1 and distance 200 give 0.5, so 0.8;
				// distance 50 gives 2, clamped to 1, so 1.3. Zero distance gives an infinite ratio
				// that the clamp caps at 1.
				float scale = Mathf.Clamp(1 / (distance / panOffset) * scaleOffset, 0.5f, 1f);

				pansScale[i].x = Mathf.SmoothStep(instPans[i].transform.localScale.x, scale+0.3f, scaleSpeed * Time.fixedDeltaTime);
				pansScale[i].y = Mathf.SmoothStep(instPans[i].transform.localScale.y, scale+0.3f, scaleSpeed * Time.fixedDeltaTime);
				instPans[i].transform.localScale = pansScale[i];
			}

			float scrollVelocity = Mathf.Abs(scrollRect.velocity.x);

				if (scrollVelocity < scrollinertia && !isScrolling) {
					scrollRect.inertia = false;
				}
		
				// While dragging, or while moving faster than scrollinertia, the user's motion is
				// left alone and no snap happens.
				if (isScrolling || scrollVelocity > scrollinertia)
					
				return;
		
			contentVector.x = Mathf.SmoothStep(contentRect.anchoredPosition.x, pansPos[selectedPanID].x, snapSpeed * Time.fixedDeltaTime);
			contentRect.anchoredPosition = contentVector;
		}
    }

   

    /// <summary>
    /// With true, inertia is re-enabled and the content x is recorded as the drag's start. With
    /// false, only the flag is cleared, so FixedUpdate may snap.
    /// </summary>
    public void Scrolling(bool scroll)
    {
        isScrolling = scroll;

        if (scroll)
        {
            scrollRect.inertia = true;
			pos_save = contentRect.anchoredPosition.x;
		}

    }

    public void SelectPage()
    {
        // Example: a drag that started at x 0 and now sits at -200 is more than 150 left, so the
        // next panel is chosen, stopping at the last one.
        if (contentRect.anchoredPosition.x < pos_save - 150) {
			if (selectedPanID < panCount - 1) {
				selectedPanID++;
			}
			ButtonTap = true;
		}
		if (contentRect.anchoredPosition.x > pos_save + 150) {
			if (selectedPanID > 0) {
				selectedPanID--;
			}
			ButtonTap = true;
		}
    }
	void Update () {
		
	}

    public static SettingsClass SettingsJSON = new SettingsClass();
}
