// UI системы игры
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using AppodealAds.Unity.Api;
using System.IO;
using Lean;
using System.Collections;
using System.Collections.Generic;


public class GameUI : MonoBehaviour
{
    /// <summary>
    /// Every menu button, keyed by its GameObject name. Start fills it from all the button arrays
    /// and then wires click handlers by name. A name used twice across the arrays makes
    /// Dictionary.Add throw, and a name that is missing makes the indexer throw.
    /// </summary>
    private Dictionary<string, Button> b = new Dictionary<string, Button>();

// Юнити объекты
	public GameObject MenuFon;
	public GameObject PauseCommunityMenu;
	public GameObject PauseCommunityMenuLogin;
	public GameObject PauseMenu;

	public GameObject MenuStart;
	public GameObject MenuStartPlayGame;
	public GameObject MenuStartPlayVideo;

	public GameObject FinishMenu;
	public GameObject FinishMenuPlayGame;
	public GameObject FinishMenuCommunity;
	public GameObject ControlButtons;
	public GameObject ButtonMenu;
	public GameObject LineTop;
	public GameObject Dead;
	public Text Times;
	public Text TimesEnd;
	public Animator MainAnim;
	public Text TextDead;

	/// <summary>
	/// Finish_level sets this once a finish menu is shown. After that, Update stops advancing and
	/// redrawing the run timer, so the displayed time stays final.
	/// </summary>
	private bool FinishLevel; // закончил уровень = true

	public GameObject HelpButton;
	public GameObject GameMenu;

	/// <summary>
	/// Seconds of play, shown as mm:ss:fff. It grows only while GB.pause_start is true, and Start
	/// seeds it from GB.sav_timer when a checkpoint was saved.
	/// </summary>
	private float timer; // таймер для секундомера

    public Button[] MainButtons;
    public Button[] PauseButtons;
    public Button[] PauseCommunityButtons;
    public Button[] PauseCommunityButtonsLog;
	public Button[] FinishButtons;
    public Button[] FinishButtonsPlayGame;
    public Button[] FinishButtonsCommunity;
    /// <summary>
    /// Index into whichever button array is passed to trask_button, scale_button and norm_button.
    /// Finish_level sets it back to 0 when a finish menu opens.
    /// </summary>
    private int select_button_menu = 0;

	/// <summary>
	/// Static, so other scripts can check whether a menu is up. Start clears it on every scene
	/// load.
	/// </summary>
	public static bool MenuOpen;

    public static SettingsClass SettingsJSON = new SettingsClass();

//MISSIONS
	public GameObject MissionMenu;
	public Text TimeMissionText;
	public Toggle TimeMissionOk;

    private Touch t = new Touch();
    private Vector3 startPosition = Vector3.zero;

	/// <summary>
	/// Zeroes GBgame.ads_timer, so RequestInterstitial shows nothing until that counter is 1 again.
	/// </summary>
	private void sbros_ads() {
		GBgame.ads_timer = 0;
		print("sbros ads");
	}

	private void RequestBanner() // Реклама баннер
    {
        // Ads are shown only when the application's product name equals this exact string; under
        // any other name no banner appears.
        if (Application.productName == "Draw Rider 2"){
            Appodeal.show(8);
        }    
    }

    private void RequestInterstitial() // Реклама полного экрана
    {
        // An interstitial plays only when GBgame.ads_timer is exactly 1. The counter is then put
        // back to 0, so each time it reaches 1 at most one exit shows the ad.
        if (GBgame.ads_timer == 1 & Application.productName == "Draw Rider 2") {
            Appodeal.show(131);
            print("Interstitial");
            GBgame.ads_timer = 0;
        }  
        
    }





    // Меню Паузы

    bool resumeB = false;

    public float minimumSwipeDistanceY;
    public float minimumSwipeDistanceX;
    private bool stop = false;

	/// <summary>
	/// Turns on the camera blur, zeroes colission.isColl and opens the pause menu matching
	/// GB.Perehod. The editor gets PauseMenu. Campaign runs, challenge runs and other users'
	/// community levels get PauseCommunityMenu. The level's own author gets
	/// PauseCommunityMenuLogin, which carries the delete button. Each branch calls togglePause,
	/// which freezes time if it is running.
	/// </summary>
	private void Pause()
    {
        Camera.main.GetComponent<RapidBlurEffect>().enabled = true;
		colission.isColl = 0;
		MenuFon.SetActive(true);
        if (GB.Perehod == "PlayGame" | GB.Perehod == "PlayChallenge"){
            showMenu = "pauseCommunity";
            PauseCommunityMenu.SetActive(true);
            togglePause();
        }
		if (GB.Perehod == "GameEditor"){
			showMenu = "pause";
			PauseMenu.SetActive(true);
			togglePause();
		}
        if (GB.Perehod == "community" && GB.Login != GB.LevUser){
            showMenu = "pauseCommunity";
            PauseCommunityMenu.SetActive(true);
            togglePause();
        }
        if (GB.Perehod == "community" && GB.Login == GB.LevUser){
            showMenu = "pauseCommunityLog";
            PauseCommunityMenuLogin.SetActive(true);
            togglePause();
            UnityEngine.Debug.Log("OPEN");
        }
        MenuOpen = true;
	}

	/// <summary>
	/// If time is running, sets timeScale to 0 and returns true. If time is frozen, it hides all
	/// pause menus and the blur only when resumeB is set. Time restarts only if GB.pause_start is
	/// true, so resuming before the run has begun keeps the scene frozen. Every frozen-time path
	/// returns false and clears MenuOpen.
	/// </summary>
	private bool togglePause()
	{
		if (Time.timeScale == 0)
		{
			print("RB00 " + resumeB);
			if (resumeB){
				MenuFon.SetActive(false);
				Camera.main.GetComponent<RapidBlurEffect>().enabled = false;
				PauseMenu.SetActive(false);
				PauseCommunityMenu.SetActive(false);
                PauseCommunityMenuLogin.SetActive(false);
				if (GB.pause_start) {Time.timeScale = 1f;}
				resumeB = false;
				print("RB " + resumeB);
				MenuOpen = false;
				return false;
			}
			else{
			resumeB = false;
            MenuOpen = false;
			return false;
			}
		}
		else
		{
			Time.timeScale = 0f;
			MenuOpen = true;
			return true;
		}
	}

	/// <summary>
	/// Marks the rider dead in GB and shows the Dead overlay; ExitReset clears the flag again.
	/// </summary>
	public void DeadShow()
	{
		GB.dead = true;
		Dead.SetActive(true);
	}

	private void Resume()
	{
        resumeB = true;
		togglePause();
	}

	/// <summary>
	/// Teardown shared by every way out of a run. It hides ads, restores timeScale to 1, clears
	/// death and throttle, and re-enables trigger hits for 2D queries (Start disables them). It
	/// then stores the camera zoom and may show an interstitial.
	/// </summary>
	private void ExitReset(bool savCheck) {
		Appodeal.hide(4);
		Time.timeScale = 1f;
		GB.dead = false;
        GB.Gaz = 0;
        // With savCheck false, the checkpoint, its timer and the camera position are cleared, so
        // the next load starts from the beginning. RestartFast passes true to keep them.
        if (!savCheck){
		GB.savCheckpoint = new Vector3(0, 0, 0);
        GB.sav_timer = 0f;
        GB.savCam = new Vector3(0f, 0f, 0f);
        }
        Physics2D.queriesHitTriggers = true;
        // The settings file is read into SettingsJSON and written back, so only the camera field
        // changes. If the file does not exist, ReadAllText throws and the scene change that
        // follows never happens.
        string oldJson = File.ReadAllText(Application.persistentDataPath + "/settings");
        JsonUtility.FromJsonOverwrite(oldJson, SettingsJSON);
        GB.CameraZoom = Camera.main.transform.localPosition.z;
        SettingsJSON.camera = GB.CameraZoom;
        string newJson = JsonUtility.ToJson(SettingsJSON);
        File.WriteAllText(Application.persistentDataPath + "/settings", newJson);

        RequestInterstitial();
	}

    /// <summary>
    /// Loads the level after the current one in SelectLevel.LevelName; with the current level at
    /// position 2, index becomes 3. Finish_level hides this button on the last level, where index
    /// would equal Count.
    /// </summary>
    public void NextLev()
    {
        ExitReset(false);
        FinishCollision.fin = false;
        SendMessage("DeleteBlood");
        SendMessage("DeleteStatic");
        int index = SelectLevel.LevelName.IndexOf(GB.LevelName) + 1;
        GB.LevelName = SelectLevel.LevelName[index];
        GBgame.load_level = false;
        SceneManager.LoadScene("game");
    }

	/// <summary>
	/// Replays from the start: the checkpoint is cleared and blood removed before the game scene
	/// reloads.
	/// </summary>
	public void Restart()
	{
        GB.Restart = true;
        ExitReset(false);
		FinishCollision.fin = false;
		SendMessage("DeleteBlood");
		SceneManager.LoadScene("game");
	}

    /// <summary>
    /// Restarts from the saved checkpoint. The timer is stored before ExitReset(true), and Start
    /// copies it back because the checkpoint is non-zero, so the clock continues instead of
    /// restarting at zero.
    /// </summary>
    public void RestartFast()
    {
        GB.sav_timer = timer;
        GB.Restart = true;
        ExitReset(true);
        FinishCollision.fin = false;
        SendMessage("DeleteBlood");
        SceneManager.LoadScene("game");
    }

	private void Edit() {
        ExitReset(false);
		SendMessage("DeleteBlood");
		FinishCollision.fin = false;
		SceneManager.LoadScene("editor");
	}

	/// <summary>
	/// Maps each GB.Perehod mode to its Back counterpart so the next scene knows where to return;
	/// unknown modes stay unchanged. No scene is loaded here; it spawns the CanvasLoading prefab
	/// from Resources instead.
	/// </summary>
	private void Exit() {
        ExitReset(false);
        GBgame.load_level = false;
		SendMessage("DeleteStatic");
		FinishCollision.fin = false;
		GB.LevelName = null;
        if (GB.Perehod == "PlayGame")
        {
            GB.Perehod = "BackPlayGame";
        }
        if (GB.Perehod == "PlayChallenge")
        {
            GB.Perehod = "BackPlayChallenge";
        }
        if (GB.Perehod == "GameEditor")
        {
            GB.Perehod = "BackGameEditor";
        }
        if (GB.Perehod == "community")
        {
            GB.Perehod = "Backcommunity";
        }
        
        GameObject loading_prefab = (GameObject)Resources.Load("Sprites/CanvasLoading", typeof(GameObject));
        Object.Instantiate(loading_prefab, loading_prefab.transform.position, loading_prefab.transform.rotation);
    }

	/// <summary>
	/// Resets like the other exits, then asks for confirmation through a show_popup message
	/// carrying the question, "no", an empty string and "yes". The removal itself does not happen
	/// in this method.
	/// </summary>
	private void Delete()
	{
		ExitReset(false);
		SendMessage("show_popup", new object[] { "Are you sure want to remove level from community?", "no", string.Empty, "yes" });
	}

	public void camera_menu_hide() {
		ButtonMenu.SetActive(false);
	}



	/// <summary>
	/// Called at the end of the final scene. It reports 1 as the mission time instead of the timer,
	/// sets the mode to BackPlayGame, sets PLAYER to 0 and loads the menu scene directly.
	/// </summary>
	public void Finish_level_start() {
        SendMessage("MissionCompleteTime", 1f);
        ExitReset(false);
        GBgame.load_level = false;
        SendMessage("DeleteStatic");
        FinishCollision.fin = false;
        GB.LevelName = null;
        GB.PLAYER = 0;
        GB.Perehod = "BackPlayGame";
		SceneManager.LoadScene("menu");
	}

    /// <summary>
    /// Waits in real seconds, so Time.timeScale does not stretch the delay, then lowers the second
    /// AudioSource on GameMusic by 0.01.
    /// </summary>
    IEnumerator LowerMusic(float tim) {
        yield return new WaitForSecondsRealtime(tim);
        AudioSource[] sources = GameObject.Find("GameMusic").GetComponents<AudioSource>();
        sources[1].volume -= 0.01f;
    }

	public void Finish_level_logo()
	{
		MainAnim.Play("logo");
		Invoke("Finish_level_start", 5);

        // Forty coroutines fire at 0.2 s steps, from 0.2 to 8.0 s. Each lowers the volume by 0.01,
        // about 0.4 in total, while the menu scene loads after 5 s.
        for (int i = 1; i != 41; i++)
        {
            StartCoroutine(LowerMusic(0.2f * i));
        }
	}

	/// <summary>
	/// The level named Wunomol shows no finish menu: it fades out and plays the logo after 2 s. Any
	/// other level plays the finish sound, reports the timer to the mission check and opens the
	/// finish menu matching GB.Perehod.
	/// </summary>
	public void Finish_level() {
		if (GB.LevelName == "Wunomol")
		{
			MainAnim.Play("backfade");
			Invoke("Finish_level_logo", 2f);
		}
		else
		{
			GetComponent<AudioSource>().Play();
		showMenu = "finish";
        SendMessage("MissionCompleteTime", timer);
		ButtonMenu.SetActive(false);
		MenuFon.SetActive(true);
        if (GB.Perehod == "PlayGame" | GB.Perehod == "PlayChallenge")
        {
			RequestBanner();
			showMenu = "finishplaygame";
        // When the current level is last, Next is hidden and Exit takes its place. With 10 levels
        // and the current one at position 9, index is 10, which equals Count.
        int index = SelectLevel.LevelName.IndexOf(GB.LevelName) + 1;
        if (SelectLevel.LevelName.Count == index) {
        b["NextPG"].gameObject.SetActive(false);
        b["ExitPG"].gameObject.transform.position = b["NextPG"].gameObject.transform.position;
        }
			FinishMenuPlayGame.SetActive(true);
        }
        if (GB.Perehod == "community")
        {
			RequestBanner();
			showMenu = "finishCommunity";
			FinishMenuCommunity.SetActive(true);
        }
        if (GB.Perehod == "GameEditor")
        {
			FinishMenu.SetActive(true);
        }
		FinishLevel = true;
		TimesEnd.text = Times.text;
		ControlButtons.SetActive(false);
        select_button_menu = 0;
		}
	}

    /// <summary>
    /// Static name of the menu that is open, set by Pause and Finish_level.
    /// </summary>
    public static string showMenu = "pause";

	private void Start() {
		MenuOpen = false;
        // Trigger colliders are ignored by 2D queries during play; ExitReset turns them back on.
        Physics2D.queriesHitTriggers = false;
        // A non-zero checkpoint means the scene came from RestartFast, so the clock resumes from
        // the saved time.
        if (GB.savCheckpoint != new Vector3(0, 0, 0))
        {
            timer = GB.sav_timer;
        }


        foreach (Button bm in MainButtons)
        {
            b.Add(bm.name, bm);
        }

        foreach (Button bm in PauseButtons)
        {
            b.Add(bm.name, bm);
        }

        foreach (Button bm in PauseCommunityButtons)
        {
            b.Add(bm.name, bm);
        }

        foreach (Button bm in PauseCommunityButtonsLog)
        {
            b.Add(bm.name, bm);
        }

        foreach (Button bm in FinishButtons)
        {
            b.Add(bm.name, bm);
        }

        foreach (Button bm in FinishButtonsPlayGame)
        {
            b.Add(bm.name, bm);
        }

        foreach (Button bm in FinishButtonsCommunity)
        {
            b.Add(bm.name, bm);
        }

        // Every key here must match the name of a button in one of the arrays above.
        b["Pause"].onClick.AddListener(Pause);
        b["Resume"].onClick.AddListener(Resume);
        b["Restart"].onClick.AddListener(Restart);
        b["Edit"].onClick.AddListener(Edit);
        b["Exit"].onClick.AddListener(Exit);

        b["RestartEditor"].onClick.AddListener(Restart);
        b["EditEditor"].onClick.AddListener(Edit);
        b["ExitEditor"].onClick.AddListener(Exit);

        b["RestartPG"].onClick.AddListener(Restart);
        b["NextPG"].onClick.AddListener(NextLev);
        b["ExitPG"].onClick.AddListener(Exit);

        b["RestartFComm"].onClick.AddListener(Restart);
        b["ExitFComm"].onClick.AddListener(Exit);
        
        b["ResumeComm"].onClick.AddListener(Resume);
        b["RestartComm"].onClick.AddListener(Restart);
        b["ExitComm"].onClick.AddListener(Exit);

        b["ResumeCommLog"].onClick.AddListener(Resume);
        b["RestartCommLog"].onClick.AddListener(Restart);
        b["DeleteCommLog"].onClick.AddListener(Delete);
        b["ExitCommLog"].onClick.AddListener(Exit);
        // Wunomol opens with a fade animation. Other levels show MenuStart, which Update hides
        // once GB.pause_start becomes true.
        if (GB.LevelName == "Wunomol") {
        MainAnim.Play("startfade");
        } else {
        MenuStart.SetActive(true); 
        }
	}

    void trask_button(Button[] buttons) {
        buttons[select_button_menu].SendMessage("Shake");
    }

    /// <summary>
    /// Marks the selected button by scaling it to 1.7 and using its highlight colour as its normal
    /// colour; norm_button restores a scale of 1.5 and white.
    /// </summary>
    void scale_button(Button[] buttons) {
        buttons[select_button_menu].transform.localScale = new Vector3(1.7f, 1.7f, 1.7f);
        ColorBlock cb = buttons[select_button_menu].colors;
        cb.normalColor = cb.highlightedColor;
        buttons[select_button_menu].colors = cb;
    }

    void norm_button(Button[] buttons) {
        buttons[select_button_menu].transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        ColorBlock cb = buttons[select_button_menu].colors;
        cb.normalColor = new Color32(255, 255, 255, 255);
        buttons[select_button_menu].colors = cb;
    }

    /// <summary>
    /// Pairs with OnDisable, so a disabled UI stops receiving finger events.
    /// </summary>
    protected virtual void OnEnable()
    {
        LeanTouch.OnFingerDown += OnFingerDown;
    }

    protected virtual void OnDisable()
    {
        LeanTouch.OnFingerDown -= OnFingerDown;
    }

    public static bool ZoomOn;

    /// <summary>
    /// ZoomOn changes only when exactly one touch is down. A finger over the GUI turns zoom off,
    /// and any other touch count leaves it as it was.
    /// </summary>
    public void OnFingerDown(LeanFinger finger)
    {
        if (Input.touchCount == 1)
        {
            if (!finger.IsOverGui)
            {
                ZoomOn = true;
            }
            else
            {
                ZoomOn = false;
            }
        }
    }

    /// <summary>
    /// sk_act stops the skip hint from reappearing until CancelSkipText runs a second later.
    /// sk_phone is true while the pointer is held.
    /// </summary>
    bool sk_act = false;
    bool sk_phone = false;

    void CancelSkipText() {
        MenuStartPlayVideo.SetActive(false);
        sk_act = false;
    }

    /// <summary>
    /// Makes the rider fall apart through join.upal, but only while time is running, so nothing
    /// breaks while paused.
    /// </summary>
    public void CancelConnect() {
        if (Time.timeScale > 0f)
        join.upal = true;
    }

    /// <summary>
    /// Runs 3 s after a press and skips only if the release has not cleared sk_phone in the
    /// meantime.
    /// </summary>
    public void SkipPhone()
    {
        if (sk_phone)
        {
            MainAnim.Play("backfade");
            Invoke("Finish_level_start", 1f);
        }
    }

	private void Update () {
        // During the final scene in campaign mode the timer is not run. Input instead drives
        // skipping, and the control buttons are hidden every frame.
        if (GB.LevelName == "Wunomol" & GB.Perehod == "PlayGame")
        {
            if (Input.GetMouseButtonDown(0))
            {
                print("Pressed");
                sk_phone = true;
                Invoke("SkipPhone", 3f);
            }
            if (Input.GetMouseButtonUp(0))
            {
                print("Released");
                sk_phone = false;
            }

            if (Input.anyKey & !sk_act)
            {
                MenuStartPlayVideo.SetActive(true);
                Text hint = MenuStartPlayVideo.GetComponentInChildren<Text>(true);
                hint.text = "Hold finger on the screen to skip";
                sk_act = true;
                Invoke("CancelSkipText", 1);
            }
            // Space skips at once, with a 1 s fade.
            if (Input.GetKeyDown(key: KeyCode.Space))
            {
                MainAnim.Play("backfade");
                Invoke("Finish_level_start", 1f);
            }
            ControlButtons.SetActive(false);
        }
        else
        {
            if (!FinishLevel)
            {
                if (GB.pause_start)
                {
                    timer += Time.deltaTime;
                    MenuStart.SetActive(false);
                    MenuStartPlayGame.SetActive(false);
                }
                // For timer 75.4321: minutes 1, seconds 15, and milliseconds 75432.1 % 1000 =
                // 432.1, shown as 01:15:432.
                int minutes = Mathf.FloorToInt(timer / 60F);
                int seconds = Mathf.FloorToInt(timer % 60F);
                float milliseconds = timer * 1000;
                milliseconds %= 1000;

                Times.text = string.Format("{0:00}:{1:00}:{2:000}", minutes, seconds, Mathf.FloorToInt(milliseconds));
            }
        }
	}
}
