/*
 * Runs the level editor's toolbar from the camera's Draw_my component. Start fills the name-keyed
 * dictionary b from MenuButtons, wires each button's click handler, restores grid and tool state
 * from GB, reads the settings file and keeps Objects and Special alive across scene loads. Toggle
 * handlers such as grid and lock advance an integer counter and swap the button's sprite. A photo
 * is rendered from the main camera into a RenderTexture, shown as a fading preview and saved as a
 * JPG beside the level. Upload asks a server whether the level name is taken, then posts the level
 * file and its JPG through chained coroutines that share the upload_fail flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.IO;
using System.Text.RegularExpressions;

public partial class Draw_my : MonoBehaviour {//attached to the camera

    //show or hide grid editor scene
    void grid_scene()
    {
        // showGrid counts clicks: 1 means the grid is on, and reaching 2 turns it off and resets
        // the counter to 0, so clicks alternate on, off, on. The counter must agree with
        // GB.Grid_on, which load_grid restores at start.
        showGrid += 1;

        if (showGrid == 1)
        {
            Image img = b["Button_grid"].GetComponent<Image>();
            img.sprite = Resources.Load("Sprites/editor/grid_on", typeof(Sprite)) as Sprite;
            GB.Grid_on = true;
        }
        if (showGrid == 2)
        {
            Image img = b["Button_grid"].GetComponent<Image>();
            img.sprite = Resources.Load("Sprites/editor/grid_off", typeof(Sprite)) as Sprite;
            showGrid = 0;
            GB.Grid_on = false;
        }
    }

    //lock selected object
    void lock_object()
    {
        // Same two-step cycle as the grid. The first click sets locked to 1 on every RageSpline in
        // object_sel, and the second click sets it back to 0. Only objects selected at the moment
        // of the click are changed.
        lockObj += 1;

        if (lockObj == 1)
        {
            Image img = b["Button_lock"].GetComponent<Image>();
            img.sprite = Resources.Load("Sprites/editor/lock_close", typeof(Sprite)) as Sprite;

            foreach (RageSpline sel in object_sel) {
				sel.locked = 1;
			}
        }
        if (lockObj == 2)
        {
            Image img = b["Button_lock"].GetComponent<Image>();
            img.sprite = Resources.Load("Sprites/editor/lock_open", typeof(Sprite)) as Sprite;

            foreach (RageSpline sel in object_sel) {
                sel.locked = 0;
			}
            lockObj = 0;
        }
	}

    //load lock Sprite
    void load_lock_object()
    {
        // Only refreshes the icon from lockObj and leaves every spline's locked value as it is.
        // Any value other than 1 shows the open lock.
        if (lockObj == 1)
        {
            Image img = b["Button_lock"].GetComponent<Image>();
            img.sprite = Resources.Load("Sprites/editor/lock_close", typeof(Sprite)) as Sprite;
        }
        else
        {
            Image img = b["Button_lock"].GetComponent<Image>();
            img.sprite = Resources.Load("Sprites/editor/lock_open", typeof(Sprite)) as Sprite;
        }
    }

    //load Sprite grid
    void load_grid()
    {
        // Syncs showGrid with the stored GB.Grid_on so the next grid_scene click flips correctly.
        // With the grid on, showGrid becomes 1, so the next click reaches 2 and turns the grid
        // off.
        if (GB.Grid_on == true)
        {
            Image img = b["Button_grid"].GetComponent<Image>();
            img.sprite = Resources.Load("Sprites/editor/grid_on", typeof(Sprite)) as Sprite;
            showGrid = 1;
        }
        if (GB.Grid_on == false) {

            Image img = b["Button_grid"].GetComponent<Image>();
            img.sprite = Resources.Load("Sprites/editor/grid_off", typeof(Sprite)) as Sprite;
            showGrid = 0;
        }
       
    }

    /// <summary>
    /// MakePhoto invokes this ten times at 0.03 s steps, each adding 0.1, so the caption's
    /// CanvasGroup alpha climbs from 0 to 1 in about 0.3 s.
    /// </summary>
    void FadePhoto() {
        ImageText.transform.GetComponentInParent<CanvasGroup>().alpha += 0.1f;
    }

    /// <summary>
    /// Invoked 2.2 s after a photo to hide the preview again; the check skips this when no
    /// CanvasGroup is found in the parents.
    /// </summary>
    void delPhoto()
    {
        if (ImageText.transform.GetComponentInParent<CanvasGroup>()){
            ImageText.transform.GetComponentInParent<CanvasGroup>().alpha = 0f;
        }
    }

    /// <summary>
    /// Renders the main camera twice. The first pass, with resScale 2, gives 640x360 for the
    /// on-screen preview sprite. The second pass gives 320x180 for the JPG saved as
    /// persistentDataPath/levels/&lt;LevelName&gt;.jpg, which upload_level later shows and
    /// UploadFile sends.
    /// </summary>
    void MakePhoto()
    {
        CanvasMenu.SetActive(false);

        int resScale =2;
	    int resWidth = 320*resScale;
		int resHeight = 180*resScale;

        // The 24 is the depth buffer size in bits.
        RenderTexture rt = new RenderTexture( resWidth, resHeight, 24);
        Camera.main.targetTexture = rt;
        Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
        Camera.main.Render();
        RenderTexture.active = rt;
        // ReadPixels copies from RenderTexture.active, so active has to point at rt before this
        // call.
        screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
        screenShot.SetPixels(screenShot.GetPixels(0, 0, resWidth, resHeight));

        screenShot.Apply();

		var newSp = Sprite.Create(screenShot, new Rect(0, 0, screenShot.width, screenShot.height), new Vector2(0.5f, 0.5f));

		ImagePhoto.sprite = newSp;
		// Underscores in the level name are shown as spaces in the caption; the file name below
		// keeps the raw name.
		ImageText.text = Regex.Replace( GB.LevelName, "_", " ");

		ImageText.transform.GetComponentInParent<CanvasGroup>().alpha = 0f;
		// n runs from 1 to 10, so the fade steps fire at 0.03, 0.06, up to 0.30 s.
		for(int n = 1; n < 11; n++)
				Invoke("FadePhoto", 0.03f*n);

		Invoke("delPhoto", 2.2f);

		// A sound_off value of 0 plays the AudioSource. GetComponentInParent looks on this object
		// first, then on its parents.
		if (GB.sound_off == 0) { transform.GetComponentInParent<AudioSource>().Play (); }

        resScale = 1;
		resWidth = 320*resScale;
		resHeight = 180*resScale;

		rt         = new RenderTexture( resWidth, resHeight, 24);
		Camera.main.targetTexture = rt;
		var format = TextureFormat.RGB24;

		screenShot = new Texture2D(resWidth, resHeight, format, false);
		Camera.main.Render();
		RenderTexture.active = rt;
		screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);

		// Resetting targetTexture and active returns the camera to drawing on screen. Without
		// this, the main camera would keep rendering into rt.
		Camera.main.targetTexture = null;
		RenderTexture.active = null;

		// WriteAllBytes replaces any earlier photo of the same level and throws if the levels
		// folder does not exist.
		byte[] bytes = screenShot.EncodeToJPG();
		string strFileName = Application.persistentDataPath + "/levels/" + GB.LevelName +".jpg";
		System.IO.File.WriteAllBytes(strFileName, bytes);

	}

	/// <summary>
	/// Hides the preview, then restores CanvasMenu and Special, which foto_scene hid.
	/// </summary>
	public void BackPhoto() {
		if (ImageText.transform.GetComponentInParent<CanvasGroup>()){
			ImageText.transform.GetComponentInParent<CanvasGroup>().alpha = 0f;
		}

		CanvasMenu.SetActive(true);
		Special.SetActive(true);
		MenuPhoto.SetActive(false);
	}

   	void foto_scene(){
		CanvasMenu.SetActive(false);
		Special.SetActive(false);
		MenuPhoto.SetActive(true);
	}

	/// <summary>
	/// Works on object_sel[0], so at least one object must be selected or the index throws. A
	/// tr_cam_pos of (0, 0, -1) is treated as unset and replaced by the camera's current position.
	/// Its z is turned into a uniform scale by dividing by -35.5, so z = -71 gives a scale of 2.
	/// </summary>
	void set_CamMenuTim(){
		CanvasMenu.SetActive(false);
		MenuCamera.SetActive(true);
		print ("cam pos "+ object_sel[0].tr_cam_pos );
		if(object_sel[0].tr_cam_pos == new Vector3(0f, 0f, -1f)){
			object_sel[0].tr_cam_pos = Camera.main.transform.position;
		} 

		MainCamera.transform.localPosition = new Vector3(object_sel[0].tr_cam_pos.x, object_sel[0].tr_cam_pos.y, 0);
		MainCamera.transform.localScale = new Vector3(object_sel[0].tr_cam_pos.z/-35.5f, object_sel[0].tr_cam_pos.z/-35.5f, object_sel[0].tr_cam_pos.z/-35.5f);
	}

	void set_CamMenu(){

		
		// Runs set_CamMenuTim after 0.2 s instead of at once.
		Invoke("set_CamMenuTim", 0.2f);
	}
		

	/// <summary>
	/// Closes the panel without writing, so tr_cam_pos keeps its earlier value.
	/// </summary>
	public void CancelCamera(){

		MenuCamera.SetActive(false);
		CanvasMenu.SetActive(true);

	}

	/// <summary>
	/// Stores the camera's world position, z included, in the first selected object; set_CamMenuTim
	/// reads it back the next time.
	/// </summary>
	public void AcceptCamera(){
        
		MenuCamera.SetActive(false);
		CanvasMenu.SetActive(true);
		print ("cam pos "+ Camera.main.transform.position);
		object_sel[0].tr_cam_pos = Camera.main.transform.position;
	}

	/// <summary>
	/// Makes every Rigidbody2D under the current player static, inactive children included, so
	/// physics does not move the player while editing.
	/// </summary>
	void PlayerStatic(){
		Rigidbody2D[] bodies = Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].GetComponentsInChildren<Rigidbody2D>(true);
		foreach (Rigidbody2D rb in bodies) {
			rb.bodyType = RigidbodyType2D.Static;
		}
	}

	//cancel·la la selecció i mostra el panell de settings
	public void setting(){

		showSetting += 1;

		if (showSetting == 1)
			{
				CancelSelect();
				showSetting += 1;
				SendMessage("show_setting");
			}
		if (showSetting == 2){ CancelSelect();}
			
	}


		IEnumerator loadImage(Image obj, string url)
		{
			WWW www = new WWW(url);
			yield return www;

			Sprite load_spr = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
			obj.sprite = load_spr;
		}

	void level_no_upload(){
		LevelUpload.SetActive(false);
		string level_name = Regex.Replace(GB.LevelName,"_", " ");
		// SendMessage takes a single argument, so the message and the three button texts travel as
		// one object array.
		SendMessage("show_popup", new object[] { "Error upload, level "+level_name+" already exists", string.Empty, "okay", string.Empty });
	}

	/// <summary>
	/// Shared by upload_level_php and both UploadFile runs: it is cleared before the uploads, set
	/// by either failing step and read after both finish.
	/// </summary>
	bool upload_fail;

	void level_ok_upload(){
		LevelUpload.SetActive(false);
		string level_name = Regex.Replace(GB.LevelName,"_", " ");
		SendMessage("show_popup", new object[] { "Level "+level_name+" uploaded successfully", string.Empty, "okay", string.Empty });
	}

	/// <summary>
	/// The url is the name check built by upload_button. A reply of "false" means the name is free,
	/// and the level file and then its JPG are posted. A reply of "true" means the name is taken.
	/// On a request error, the popup depends on whether the device reports internet reachability.
	/// </summary>
	IEnumerator upload_level_php(string url)
	{
		WWW www = new WWW(url);
		yield return www;

		if (www.error == null ) {

			Debug.Log("text: " + www.text);

			if (www.text == "false") {
				print ("name ok");
				// The names of the files posted are built from the level name with spaces turned
				// into underscores.
				string level_name = Regex.Replace(GB.LevelName," ", "_");


				upload_fail = false;
				// Yielding on StartCoroutine waits for each upload to end, so upload_fail is
				// checked only after both have run.
				yield return StartCoroutine(UploadFile("http://levels.example/api/upload_lev.php", level_name));
				yield return StartCoroutine(UploadFile("http://levels.example/api/upload_img.php", level_name+".jpg"));

				//nivell upload: uploaded only when both files went up
				if (upload_fail) SendMessage("show_popup", new object[] { "There was a problem communicating with servers. Try again later", string.Empty, "okay", string.Empty });
				else Invoke("level_ok_upload", 0.1f);

			}

			if (www.text == "true") {
				print ("fail name");
				Invoke("level_no_upload", 0.1f);
			}


			}else

			if (Application.internetReachability == NetworkReachability.NotReachable) {
				{ Debug.Log("Error. Check internet connection!");
					SendMessage("show_popup", new object[] { "No Internet connection :(", string.Empty, "okay", string.Empty });
				}

			} else {
				SendMessage("show_popup", new object[] { "There was a problem communicating with servers. Try again later", string.Empty, "okay", string.Empty });
				Debug.Log("ERROR: " + www.error);
			}

		}

		/// <summary>
		/// Reads the file from persistentDataPath/levels through a file URL, then posts its bytes
		/// as the form field theFile under the given file name. A read error skips the post. Either
		/// a read error or a post error sets upload_fail.
		/// </summary>
		IEnumerator UploadFile(string url, string file)
		{

			string slashes = "//";

			WWW localFile = new WWW("file:"+slashes+Application.persistentDataPath+"/levels/"+file);
			yield return localFile;
			if (localFile.error == null){
				Debug.Log("Loaded file successfully");
			}else{
				Debug.Log("Open file error: "+localFile.error);
				upload_fail = true;
				yield break;
			}

			WWWForm postForm = new WWWForm();
			postForm.AddBinaryData("theFile",localFile.bytes,file);
			WWW upload = new WWW(url,postForm);        
			yield return upload;

			if (upload.error == null){
				Debug.Log("upload done :" + upload.text);
			}else{
				Debug.Log("Error during upload: " + upload.error);
				upload_fail = true;
			}

		}

		/// <summary>
		/// Removes the blur and hides the upload panel; it is also used to close the panel when no
		/// login is set.
		/// </summary>
		public void cancel_upload(){
			Delete_blur();
			LevelUpload.SetActive(false);
		}

	/// <summary>
	/// Invoked with a delay, so the login prompt comes 0.3 s after the upload panel closes.
	/// </summary>
	void nologintim(){
		SendMessage("nologin");
	}

	/// <summary>
	/// With no login, the panel closes and the login prompt follows. Otherwise, Save is sent first;
	/// SendMessage is synchronous, so saving finishes before the name check starts. The level and
	/// user names have spaces changed to underscores in the query, and v and s are always sent as
	/// 0.
	/// </summary>
	public void upload_button(){
		//save level
		if (String.IsNullOrEmpty(GB.Login)){
				cancel_upload();
				Invoke("nologintim", 0.3f);
				print ("login NOO");
		}else{
			string level_name = Regex.Replace(GB.LevelName," ", "_");
			string user_name = Regex.Replace(GB.Login," ", "_");
			SendMessage("Save");
			StartCoroutine(upload_level_php("http://levels.example/api/new_lev.php?&l="+level_name+"&n="+user_name+"&v=0"+"&s=0"));		
		}
	}

	/// <summary>
	/// Enables the blur, then shows the saved JPG in the panel's third child Image and the level
	/// name in its second Text. The indexes depend on the order of the panel's child objects. With
	/// no login, the panel is closed again at once.
	/// </summary>
	public void upload_level(){
		GetComponent<RapidBlurEffect>().enabled = true;
		LevelUpload.SetActive(true);
		StartCoroutine(loadImage ( LevelUpload.GetComponentsInChildren<Image>()[2], "file://" + Application.persistentDataPath+ "/levels/"+GB.LevelName+".jpg"));
		string level_name = Regex.Replace(GB.LevelName,"_", " ");
		LevelUpload.GetComponentsInChildren<Text>()[1].text = level_name;
		if (String.IsNullOrEmpty(GB.Login)){
			cancel_upload();
			Invoke("nologintim", 0.3f);
			print ("login NOO");
		}else{
			// Underscores in the login are shown as spaces.
			string user_name = Regex.Replace(GB.Login,"_", " ");
			LevelUpload.GetComponentsInChildren<Text>()[2].text = user_name;
		}
	}

	public void rename_level(){
		// Rename and duplicate differ only in this text. It is set before TipKeyboard is sent, and
		// then the shared keyboard is shown over a blurred view.
		GB.keyboard_tip = "rename level";
		SendMessage("TipKeyboard");
		GetComponent<RapidBlurEffect>().enabled = true;
		KeyboardGroup.SetActive(true);
		SettingMenu.SetActive(false);
	}

	public void duplicate_level(){
		GB.keyboard_tip = "duplicate level";
		SendMessage("TipKeyboard");
		GetComponent<RapidBlurEffect>().enabled = true;
		KeyboardGroup.SetActive(true);
		SettingMenu.SetActive(false);
	}

	public void delete_level(){
		GetComponent<RapidBlurEffect>().enabled = true;
		// Unlike the other popups, this one fills the second and fourth slots and leaves the
		// third, where the others put "okay", empty.
		SendMessage("show_popup", new object[] { "Are you sure want to remove this level?", "no", string.Empty, "yes" });
	}

	//canvia la profunditat i la posició de la càmera
	public void ValueChangeDEPTH (){

		// Shows the slider value with the "#0" format, so 12.6 shows as 13. It then stores the
		// value in GB.Depth and moves the camera's local z to it; Start shows GB.Depth in the same
		// format.
		text_DEPTH = DEPTH.transform.GetComponentsInChildren<Text>(true);
		text_DEPTH[0].text = DEPTH.value.ToString("#0");
		GB.Depth = DEPTH.value;

		MainCamera.transform.localPosition = new Vector3(MainCamera.transform.localPosition.x, MainCamera.transform.localPosition.y, DEPTH.value);

	}


    void st_polygon_button()
    {
        // Ends the polygon only when GB.Rage is set.
        if (GB.Rage) { endObject(GB.Rage.gameObject); }
    }
    //termina el poligon
    public void end_polygon_button()
    {
        // Ends the polygon 0.1 s after the click rather than at once.
        Invoke("st_polygon_button",0.1f);

	}

	public void add_layer(){

	}

	public void MenuDraw_false(){

		MenuDraw.SetActive(false);

	}



	//apliquem el preset de color 1
	public void sel_preset_c1(){
		

		// When open_draw is true, a click stores the current ColorButton colour into this preset.
		// Otherwise it loads the preset into ColorButton and sends LoadChangeColor, then
		// ValueChangeColor. Presets 2 to 5 below work the same way.
		if (open_draw == true) { b ["Button_preset_c1"].GetComponent<Image>().color = ColorButton.color; return;}

		ColorButton.color = b ["Button_preset_c1"].GetComponent<Image>().color;
		SendMessage("LoadChangeColor");
		SendMessage("ValueChangeColor");

	}

	//aplicamos color 2
	public void sel_preset_c2(){
		
		if (open_draw == true) { b ["Button_preset_c2"].GetComponent<Image>().color = ColorButton.color; return;}

		ColorButton.color = b ["Button_preset_c2"].GetComponent<Image>().color;
		SendMessage("LoadChangeColor");
		SendMessage("ValueChangeColor");

	}

	//aplicamos color 3
	public void sel_preset_c3(){
		
		if (open_draw == true) { b ["Button_preset_c3"].GetComponent<Image>().color = ColorButton.color; return;}

		ColorButton.color = b ["Button_preset_c3"].GetComponent<Image>().color;
		SendMessage("LoadChangeColor");
		SendMessage("ValueChangeColor");

	}

	//aplicamos color 4
	public void sel_preset_c4(){
		
		if (open_draw == true) { b ["Button_preset_c4"].GetComponent<Image>().color = ColorButton.color; return;}

		ColorButton.color = b ["Button_preset_c4"].GetComponent<Image>().color;
		SendMessage("LoadChangeColor");
		SendMessage("ValueChangeColor");

	}

	//aplicamos color 5
	public void sel_preset_c5(){
		
		if (open_draw == true) { b ["Button_preset_c5"].GetComponent<Image>().color = ColorButton.color; return;}

		ColorButton.color = b ["Button_preset_c5"].GetComponent<Image>().color;
		SendMessage("LoadChangeColor");
		SendMessage("ValueChangeColor");

	}

	//añade punto en el spline seleccionado
	void add_point(){

		showPoint += 1;

		if (showPoint == 1){

			set_color(b ["Button_addpoint"]);
			showPoint += 1;
			GB.tool = "add point";

		}

		if (showPoint == 2){

			GB.tool = "select";
			text_tool.text = GB.tool;
			reset_color();
			CancelSelect();
			set_color(b ["Button_move"]);

		}

        // show_width is sent on every click, whatever the counter holds.
        SendMessage("show_width");

    }

    public void closed_help()
    {
        GetComponent<RapidBlurEffect>().enabled = false;
        MenuHelpMobile.SetActive(false);
    }

    public void help_menu() {

        GetComponent<RapidBlurEffect>().enabled = true;
        MenuHelpMobile.SetActive(true);

    }

    /// <summary>
    /// Clears load_level and destroys the Objects and Special roots that Start kept with
    /// DontDestroyOnLoad. It then unsubscribes, so it runs for only one unload.
    /// </summary>
    public void DeleteObj()
    {
       
        GBgame.load_level = false;
        Destroy(GameObject.Find("Objects"));
        Destroy(GameObject.Find("Special"));

        SceneManager.sceneUnloaded -= SceneUnloaded;
       
    }

    //sortim de l'escena
    public void exit_level()
    {
        // Clears the markers, counters, selection and level name, and sets GB.Perehod before the
        // loading canvas is spawned. The subscription makes DeleteObj run when this scene is
        // unloaded.
        GB.pointMarker.Clear();
        count = 0;
        AddPoint = 0;
        object_sel.Clear();
        GB.LevelName = null;
        GB.Perehod = "BackGameEditor";

        SceneManager.sceneUnloaded += SceneUnloaded;

        GameObject CanvasPrefab = (GameObject)Resources.Load("Sprites/CanvasLoading", typeof(GameObject));
        Instantiate(CanvasPrefab, CanvasPrefab.transform.position, CanvasPrefab.transform.rotation);
    }
    void SceneUnloaded(Scene scene)
    {
        DeleteObj();
    }

	void open_draw_sbros(){
		// Sets open_draw, which switches the preset buttons from applying a colour to storing one.
		open_draw = true;
	}
    void Start()
    {
        // Silences the music object when one exists.
        if (GameObject.Find("GameMusic")){
			GameObject.Find("GameMusic").GetComponent<AudioSource> ().volume = 0f;
        	}

        point_size = 1f;
        line_size = 0.1f;
        point_line_size = 0.2f;
        
		PlayerStatic();

		// Button names must be unique, because Dictionary.Add throws on a duplicate key. Each name
		// looked up below must also be present, or the indexer throws.
		foreach (Button button in MenuButtons) {

			b.Add (button.name, button);
		}

		ColorButton = b ["Button_color"].GetComponent<Image>();

		b ["Button_play"].onClick.AddListener (playGame);
        b ["Button_rotate"].onClick.AddListener(rotate_object);
        b ["Button_move"].onClick.AddListener(move_point);
        b ["Button_polygon"].onClick.AddListener(add_polygon);

        b ["Button_scale"].onClick.AddListener(scale_object);

        b ["Button_color"].onClick.AddListener(color_object);
		
        b ["Button_erase"].onClick.AddListener(remove_obj);

		b ["Button_foto"].onClick.AddListener(foto_scene);

        b ["Button_box"].onClick.AddListener(add_box);
        b ["Button_line"].onClick.AddListener(add_line);
        b ["Button_circle"].onClick.AddListener(add_circle);

        b ["Button_physic"].onClick.AddListener(physic_object);
        b ["Button_layer"].onClick.AddListener(layer_object);

        b ["Button_grid"].onClick.AddListener(grid_scene);
        b ["Button_lock"].onClick.AddListener(lock_object);
        b ["Button_create"].onClick.AddListener(end_polygon_button);
        b ["Button_setting"].onClick.AddListener(setting);

        b ["Button_rename"].onClick.AddListener(rename_level);
        b ["Button_duplicate"].onClick.AddListener(duplicate_level);
        b ["Button_delete"].onClick.AddListener(delete_level);

        b ["Button_addpoint"].onClick.AddListener(add_point);
        b ["Button_help"].onClick.AddListener(help_menu);

        b ["Button_upload"].onClick.AddListener(upload_level);

        b ["Button_exit"].onClick.AddListener(exit_level);
        b ["Button_light"].onClick.AddListener(add_light);

        b ["Button_pipet"].onClick.AddListener(sel_pipet);

		b ["Button_draw"].onClick.AddListener(sel_draw);

		b ["Button_makephoto"].onClick.AddListener(MakePhoto);

        b ["CancelUpload"].onClick.AddListener(cancel_upload);
        b ["OkayUpload"].onClick.AddListener(upload_button);

		b ["Button_switch"].onClick.AddListener(trigger_switch);
		b ["Button_switch_object"].onClick.AddListener(trigger_switch_object);
		b ["Button_switch_camera"].onClick.AddListener(trigger_switch_camera);
		b ["Button_switch_mission"].onClick.AddListener(trigger_switch_mission);
		b ["Button_switch_checkpoint"].onClick.AddListener(trigger_switch_checkpoint);
		b ["Button_switch_weather"].onClick.AddListener(trigger_switch_weather);


		b ["ButtonCancelCamera"].onClick.AddListener(CancelCamera);
		b ["ButtonAcceptCamera"].onClick.AddListener(AcceptCamera);



		b ["Button_BackPhoto"].onClick.AddListener(BackPhoto);

        b ["Button_text"].onClick.AddListener(add_text);

		//color presets
		b ["Button_preset_c1"].onClick.AddListener(sel_preset_c1);
		b ["Button_preset_c2"].onClick.AddListener(sel_preset_c2);
		b ["Button_preset_c3"].onClick.AddListener(sel_preset_c3);
		b ["Button_preset_c4"].onClick.AddListener(sel_preset_c4);
		b ["Button_preset_c5"].onClick.AddListener(sel_preset_c5);
		b ["Button_preset_c6"].onClick.AddListener(sel_preset_c6);

        // The lambda ignores its argument; ValueChangeDEPTH reads DEPTH.value itself.
        DEPTH.onValueChanged.AddListener((float value) => {ValueChangeDEPTH();});

        MenuObject.SetActive(false);
        MenuDraw.SetActive(false);
       
        load_grid();
        
        text_tool.text = GB.tool;
        // Re-enters the tool stored in GB.tool by calling its handler.
        if (text_tool.text == "select") { move_point(); }
        if (text_tool.text == "polygon") { add_polygon(); }
        if (text_tool.text == "box") { add_box(); }
        if (text_tool.text == "line") { add_line(); }
        if (text_tool.text == "circle") { add_circle(); }
        if (text_tool.text == "light") { add_light(); }
        if (text_tool.text == "text") { add_text(); }
        if (text_tool.text == "pipet") { sel_pipet(); }

        text_DEPTH = DEPTH.transform.GetComponentsInChildren<Text>(true);
        text_DEPTH[0].text = GB.Depth.ToString("#0");

		// ReadAllText throws if the settings file is missing. FromJsonOverwrite fills the existing
		// SettingsJSON object rather than creating a new one.
		string settings_json = File.ReadAllText(Application.persistentDataPath+"/settings");
		JsonUtility.FromJsonOverwrite(settings_json, SettingsJSON);

		if(SettingsJSON.help_editor == 0){
			
			// help_editor is set to 1 and written back before the help opens, so the help appears
			// on its own only the first time.
			SettingsJSON.help_editor = 1;
			string updated_json = JsonUtility.ToJson(SettingsJSON);
			File.WriteAllText(Application.persistentDataPath+"/settings", updated_json);

			SendMessage("help_menu");
		}

        // Objects and Special survive scene loads until DeleteObj destroys them after exit_level.
        DontDestroyOnLoad(Objects);
        DontDestroyOnLoad(Special);

    }

}
