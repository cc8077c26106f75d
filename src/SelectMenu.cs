/*
 * Runs the main menu screens by playing Animator states on MainAnim and keeping the current screen
 * in the static showMenu. Start loads the graphics options from saved preferences, then indexes
 * the buttons and option objects by GameObject name into b and bObj, so those names must be unique
 * and present. Each screen method resets the buttons, records the screen, and plays sel_audio only
 * when GB.sound_off is 0. Level lists, popups, missions and settings saving go through
 * SendMessage, so components on this same GameObject must handle those names.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Text.RegularExpressions;
using System.Text;
using System.Security.Cryptography;

public class SelectMenu : MonoBehaviour
{
    public Button[] MainButtons;
    public Button[] PlayButtons;
    public Button[] Buttons;
    public GameObject[] OptionsButtons;
    public GameObject[] HelpButtons;
    public AudioSource source;
    public AudioClip sel_audio;
    public AudioClip swype_audio;
    public GameObject main_audio;
    public GameObject MainScene;
    public GameObject SelectStory;
    public GameObject SelectEditor;
    public GameObject OptionsScene;
    public GameObject Login;
    public GameObject Register;
    public GameObject character;
    public GameObject MainMenu;
    public GameObject PlayMenu;
    public GameObject OptionsButton;
    public GameObject Log;
    public GameObject LoginMenu;
    public GameObject Welcome;
    public RectTransform LogoutB;
    public GameObject LoginButton;
    public GameObject CreateAccount;
    public GameObject ObjectsADD;
    public static string showMenu = "main";
    private float Fade_a_out = 1f;
    public Animator MainAnim;
    public Animator SelectEditorAnim;
    public Animator MainCameraAnim;
    /*           STORY          */
    [Header("Story")]
    public Text StoryLevelName;
    public Image StoryLevelImage;
    public Text StoryLevelBest;
    public Text TimeMission;
    public RectTransform BackgroundStory;
    /*          OPTIONS          */
    [Header("Options")]
    public Dropdown resolutionsDropdown;
    public Dropdown graphicsDropdown;
    public Toggle fullscreenToggle;
    /*       ----STORY LEVEL ---       */
    bool NoSoundButton;
    string levName;
    string jsonload;
    int select_main_menu = 0;
    int select_mode_menu = 0;
    int select_options = 0;
    string level_path;
    private Dictionary<string, GameObject> bObj = new Dictionary<string, GameObject>();
    private Dictionary<string, Button> b = new Dictionary<string, Button>();
    private float Fade_a_in;
    GameObject fadeMenu;
    private Resolution[] resolutions;

    void GoMainmenuBB()
    {
    }

    /// <summary>
    /// Bound to BackOptions. SbrosButton resets every button's scale and colour and hides the Create
    /// and help buttons before the main screen comes back under the closing options animation.
    /// </summary>
    void GoMainmenuOptions()
    {
        showMenu = "main";
        SbrosButton();
        MainScene.SetActive(true);
        if (GB.sound_off == 0)
        {
            source.PlayOneShot(sel_audio, 1);
        }
        MainAnim.Play("close options");
    }

    void GoMainMode()
    {
        showMenu = "main";
        SbrosButton();
        MainScene.SetActive(true);
        if (GB.sound_off == 0)
        {
            source.PlayOneShot(sel_audio, 1);
        }
        print("back level mn " + showMenu);
        MainAnim.Play("close play_game");
    }

    /// <summary>
    /// Bound to BackStory. The story and challenge lists go back one level, so showMenu becomes
    /// selectmode rather than main, and the log shows the screen being left.
    /// </summary>
    void GoMainStory()
    {
        print("back level st " + showMenu);
        showMenu = "selectmode";
        SbrosButton();
        MainScene.SetActive(true);
        if (GB.sound_off == 0)
        {
            source.PlayOneShot(sel_audio, 1);
        }
        MainAnim.Play("close story");
    }

    /// <summary>
    /// Wunomol skips the mission panel and starts at once. For other levels the shown name swaps
    /// underscores for spaces, so A_B reads A B, and the preview sprite covers the whole Levels texture
    /// with its pivot at the centre. Only Homalie reads its data from Levels_m. The bytes are
    /// LZMA-decompressed, decoded as UTF-8 JSON and laid over a new SaveClass, whose m field goes to
    /// missionLoad. levName is kept for GoLevelStory.
    /// </summary>
    void SelStoryLevel(string lName)
    {
        levName = lName;
        if (levName == "Wunomol")
        {
            SendMessage("StartLevelStory", levName);
        }
        else
        {
            GB.LevelName = lName;
            string levelname = Regex.Replace(levName, "_", " ");
            StoryLevelName.text = levelname;
            Texture2D texture = Resources.Load<Texture2D>("Levels/" + levName);
            Sprite preview = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            StoryLevelImage.sprite = preview;
            level_path = "Levels/" + levName;
            if (GB.LevelName == "Homalie")
            {
                level_path = "Levels_m/" + levName;
            }
            byte[] buffer = Resources.Load<TextAsset>(level_path).bytes;
            byte[] decomp = LZMAtools.DecompressLZMAByteArrayToByteArray(buffer);
            jsonload = Encoding.UTF8.GetString(decomp);
            SaveClass loadedData = new SaveClass();
            JsonUtility.FromJsonOverwrite(jsonload, loadedData);
            SendMessage("missionLoad", loadedData.m);
            showMenu = "mission";
            MainAnim.Play("mission");
        }
    }

    /// <summary>
    /// ClosedMission runs this 0.2 seconds later, so showMenu goes back to playgame only after the
    /// close animation has begun.
    /// </summary>
    void ClosedMissionTim()
    {
        showMenu = "playgame";
    }

    void ClosedMission()
    {
        if (GB.sound_off == 0)
        {
            source.PlayOneShot(sel_audio, 1);
        }
        MainAnim.Play("close mission");
        Invoke("ClosedMissionTim", 0.2f);
    }

    /// <summary>
    /// Bound to PlayLevelStory. It starts the level stored by the last SelStoryLevel call, so that call
    /// must have set levName first.
    /// </summary>
    void GoLevelStory()
    {
        SendMessage("StartLevelStory", levName);
    }

    /// <summary>
    /// Bound to Back, which serves both the community and editor screens. Leaving community returns to
    /// mode selection, and any other showMenu value closes the editor and goes to main.
    /// </summary>
    void GoMainmenu()
    {
        MainScene.SetActive(true);
        if (GB.sound_off == 0)
        {
            source.PlayOneShot(sel_audio, 1);
        }
        print("ffefe " + showMenu);
        if (showMenu == "community")
        {
            showMenu = "selectmode";
            MainAnim.Play("close community");
        }
        else
        {
            showMenu = "main";
            MainAnim.Play("close editor");
        }
    }

    /// <summary>
    /// Bound to Create. GB.LevelName is cleared, which drops any level chosen in SelStoryLevel, before
    /// the editor scene is loaded.
    /// </summary>
    void CreateLevel()
    {
        if (GB.sound_off == 0)
        {
            source.PlayOneShot(sel_audio, 1);
        }
        MainAnim.Play("menu_back_pc");
        GB.LevelName = null;
        SceneManager.LoadScene("editor");
    }

    void SelectLevEditorAnimSt()
    {
        Invoke("SelectLevEditorAnim", 0.5f);
    }

    void SelectLevEditorAnim()
    {
        SelectEditor.SetActive(true);
        SelectEditorAnim.Play("lev_sel_u");
    }

    /*         PLAY GAME         */
    void SbrosButton()
    {
        b["Create"].gameObject.SetActive(false);
        HelpButtons[0].SetActive(false);
        HelpButtons[1].SetActive(false);
        foreach (Button element in MainButtons)
        {
            element.enabled = false;
            element.enabled = true;
            norm_button(element);
        }
        foreach (Button element in PlayButtons)
        {
            element.enabled = false;
            element.enabled = true;
            norm_button(element);
        }
        foreach (Button element in Buttons)
        {
            element.enabled = false;
            element.enabled = true;
        }
    }

    /// <summary>
    /// Both selection indices start again at 0. When NoSoundButton is set, as when Start reopens a
    /// screen, no sound plays, and Play with normalized time 1 on layer 0 jumps to the animation's last
    /// frame.
    /// </summary>
    void PlayGame()
    {
        showMenu = "selectmode";
        select_main_menu = 0;
        select_mode_menu = 0;
        SbrosButton();
        HelpButtons[0].SetActive(true);
        GB.LevelMenu = "selectmode";
        if (GB.sound_off == 0 && !NoSoundButton)
        {
            source.PlayOneShot(sel_audio, 1);
        }
        if (NoSoundButton)
        {
            MainAnim.Play("play_game", 0, 1);
        }
        else
        {
            MainAnim.Play("play_game");
        }
    }

    /// <summary>
    /// Clears the level list and asks for it again at once. The community and editor screens wait 0.1
    /// seconds before they reload.
    /// </summary>
    void StoryMenu()
    {
        showMenu = "playgame";
        select_mode_menu = 0;
        SbrosButton();
        HelpButtons[0].SetActive(true);
        GB.LevelMenu = "playgame";
        if (GB.sound_off == 0 && !NoSoundButton)
        {
            source.PlayOneShot(sel_audio, 1);
        }
        if (NoSoundButton)
        {
            MainAnim.Play("story", 0, 1);
        }
        else
        {
            MainAnim.Play("story");
        }
        SendMessage("RemoveLevels");
        GoLevSel();
    }

    void ChallengeMenu()
    {
        select_mode_menu = 1;
        SbrosButton();
        HelpButtons[0].SetActive(true);
        GB.LevelMenu = "challenge";
        showMenu = "challenge";
        if (GB.sound_off == 0 && !NoSoundButton)
        {
            source.PlayOneShot(sel_audio, 1);
        }
        if (NoSoundButton)
        {
            MainAnim.Play("story", 0, 1);
        }
        else
        {
            MainAnim.Play("story");
        }
        SendMessage("RemoveLevels");
        GoLevSel();
    }

    /// <summary>
    /// Without a login the screen does not open. Only a popup with a four-element argument array is
    /// requested and showMenu stays as it was, although SbrosButton has already reset the buttons.
    /// </summary>
    void Community()
    {
        select_mode_menu = 2;
        SbrosButton();
        if (string.IsNullOrEmpty(GB.Login))
        {
            SendMessage("show_popup", new object[] { "You will not be able to use the online features, please login", string.Empty, "okay", string.Empty });
        }
        else
        {
            HelpButtons[1].SetActive(true);
            GB.LevelMenu = "community";
            showMenu = "community";
            if (GB.sound_off == 0 && !NoSoundButton)
            {
                source.PlayOneShot(sel_audio, 1);
            }
            if (NoSoundButton)
            {
                MainAnim.Play("community", 0, 1);
            }
            else
            {
                MainAnim.Play("community");
            }
            SendMessage("RemoveLevels");
            Invoke("GoLevSel", 0.1f);
        }
    }

    /// <summary>
    /// Each call adds 0.05 to alpha, so the twentieth call from FadeIn brings it to about 1. The 0.99
    /// threshold absorbs float rounding, and the reset to 0 prepares the next fade.
    /// </summary>
    void FadeInT()
    {
        Fade_a_in = Fade_a_in + 0.05f;
        fadeMenu.GetComponent<CanvasGroup>().alpha = Fade_a_in;
        if (Fade_a_in > 0.99f)
        {
            fadeMenu.GetComponent<CanvasGroup>().interactable = true;
            Fade_a_in = 0;
            print("FadeInT " + Fade_a_in);
        }
    }

    /// <summary>
    /// Schedules twenty steps 0.02 seconds apart, from 0.02 to 0.40 seconds, so the fade lasts 0.4
    /// seconds.
    /// </summary>
    void FadeIn()
    {
        for (int i = 1; i < 21; i++)
        {
            Invoke("FadeInT", 0.02f * i);
        }
    }

    /// <summary>
    /// Works like FadeInT in reverse: twenty subtractions of 0.05 take alpha from 1 to about 0. Input
    /// is blocked below 0.01, and the counter goes back to 1.
    /// </summary>
    void FadeOutT()
    {
        Fade_a_out = Fade_a_out - 0.05f;
        fadeMenu.GetComponent<CanvasGroup>().alpha = Fade_a_out;
        if (Fade_a_out < 0.01f)
        {
            fadeMenu.GetComponent<CanvasGroup>().interactable = false;
            print("Fade_a_out " + Fade_a_out);
            Fade_a_out = 1f;
        }
    }

    void FadeOut()
    {
        for (int i = 1; i < 21; i++)
        {
            Invoke("FadeOutT", 0.02f * i);
        }
    }

    void GoLevSel()
    {
        SendMessage("LoadLevels");
    }

    /*         PLAY GAME         */
    /*         EDITOR         */
    void SelectLevEditor()
    {
        select_mode_menu = 0;
        SbrosButton();
        b["Create"].gameObject.SetActive(true);
        HelpButtons[0].SetActive(true);
        GB.LevelMenu = "leveleditor";
        showMenu = "editor";
        if (GB.sound_off == 0 && !NoSoundButton)
        {
            source.PlayOneShot(sel_audio, 1);
        }
        if (NoSoundButton)
        {
            MainAnim.Play("editor menu", 0, 1);
        }
        else
        {
            MainAnim.Play("editor menu");
        }
        SendMessage("RemoveLevels");
        Invoke("GoLevSel", 0.1f);
    }

    /*         EDITOR         */
    /*         OPTIONS         */
    void Options()
    {
        select_mode_menu = 0;
        SbrosButton();
        SelectEditor.SetActive(true);
        GB.LevelMenu = "options";
        showMenu = "options";
        if (GB.sound_off == 0 && !NoSoundButton)
        {
            source.PlayOneShot(sel_audio, 1);
        }
        if (MainScene.activeSelf)
        {
            MainAnim.Play("options");
        }
        LoadBloodB();
        LoadSoundsB();
        LoadMusicB();
    }

    /*         OPTIONS         */
    void OnValidate()
    {
    }

    /// <summary>
    /// GB.Login is emptied before SaveSetting is sent, so the save runs with no login set.
    /// </summary>
    public void Logout()
    {
        Welcome.SetActive(false);
        LoginButton.SetActive(true);
        CreateAccount.SetActive(true);
        GB.Login = string.Empty;
        SendMessage("ResetField");
        SendMessage("SaveSetting");
    }

    /// <summary>
    /// Adds up the advance of each character in the Welcome text's font at its font size, which gives
    /// the message's drawn width.
    /// </summary>
    int CalculateLengthOfMessage(string message)
    {
        int totalLength = 0;
        Font myFont = Welcome.GetComponent<Text>().font;
        CharacterInfo characterInfo = new CharacterInfo();
        char[] arr = message.ToCharArray();
        foreach (char c in arr)
        {
            myFont.GetCharacterInfo(c, out characterInfo, Welcome.GetComponent<Text>().fontSize);
            totalLength += characterInfo.advance;
        }
        return totalLength;
    }

    /*******LOGIN*******/
    [ContextMenu("LoginButton_show")]
    public void UpdateLogout()
    {
        LogoutB.localPosition = new Vector3(Welcome.GetComponent<Text>().preferredWidth - 161, LogoutB.localPosition.y, 0);
    }

    /// <summary>
    /// Puts the logout button 161 units left of the name's preferred width, so a name 200 wide places
    /// it at x 39. It also removes the blur that Login_show or Register_show turned on.
    /// </summary>
    public void LoginButton_show()
    {
        Welcome.SetActive(true);
        Welcome.GetComponent<Text>().text = GB.Login;
        LogoutB.localPosition = new Vector3(Welcome.GetComponent<Text>().preferredWidth - 161, LogoutB.localPosition.y, 0);
        LoginButton.SetActive(false);
        CreateAccount.SetActive(false);
        Delete_blur();
    }

    public void Delete_blur()
    {
        character.GetComponent<RapidBlurEffect>().enabled = false;
    }

    /// <summary>
    /// GB.keyboard_tip records which form is open, and the character behind the panel stays blurred
    /// until Delete_blur runs.
    /// </summary>
    public void Login_show()
    {
        GB.keyboard_tip = "login";
        character.GetComponent<RapidBlurEffect>().enabled = true;
        Login.SetActive(true);
    }

    public void Register_show()
    {
        GB.keyboard_tip = "register";
        character.GetComponent<RapidBlurEffect>().enabled = true;
        Register.SetActive(true);
    }

    /*******LOGIN*******/
    void Awake()
    {
    }

    /******OPTIONS*******/
    public void LoadSoundsB()
    {
        if (GB.sound_off == 1)
        {
            bObj["Sounds"].GetComponent<Toggle>().isOn = false;
        }
        else
        {
            bObj["Sounds"].GetComponent<Toggle>().isOn = true;
        }
        print("sss " + bObj["Sounds"].GetComponent<Toggle>().isOn + "  n " + GB.sound_off);
    }

    /// <summary>
    /// The toggle's state is stored inverted: on sets GB.sound_off to 0 and off sets it to 1.
    /// </summary>
    public void SoundsB(bool click)
    {
        if (click == true)
        {
            GB.sound_off = 0;
        }
        else
        {
            GB.sound_off = 1;
        }
        SendMessage("SaveSetting");
    }

    /// <summary>
    /// Setting isOn raises onValueChanged when the value changes, which calls MusicB and then this
    /// method again. On that second pass the value is already set, so the loop stops. The GameMusic
    /// volume becomes 0 or 0.5.
    /// </summary>
    public void LoadMusicB()
    {
        if (GB.music_off == 1)
        {
            bObj["Music"].GetComponent<Toggle>().isOn = false;
            GameObject.Find("GameMusic").GetComponent<AudioSource>().volume = 0f;
        }
        else
        {
            bObj["Music"].GetComponent<Toggle>().isOn = true;
            GameObject.Find("GameMusic").GetComponent<AudioSource>().volume = 0.5f;
        }
    }

    public void MusicB(bool click)
    {
        if (click == true)
        {
            GB.music_off = 0;
        }
        else
        {
            GB.music_off = 1;
        }
        LoadMusicB();
        SendMessage("SaveSetting");
    }

    /// <summary>
    /// Changing isOn here also fires BloodB, which saves the settings again.
    /// </summary>
    public void LoadBloodB()
    {
        if (GB.blood_off == 1)
        {
            bObj["Blood"].GetComponent<Toggle>().isOn = false;
        }
        else
        {
            bObj["Blood"].GetComponent<Toggle>().isOn = true;
        }
    }

    public void BloodB(bool click)
    {
        if (click == true)
        {
            GB.blood_off = 0;
        }
        else
        {
            GB.blood_off = 1;
        }
        SendMessage("SaveSetting");
    }

    /// <summary>
    /// The index follows the Screen.resolutions order read in Start. The current fullscreen state is
    /// kept, and the index is saved under resolution.
    /// </summary>
    public void SetResolutions(int resolutionsIndex)
    {
        Resolution resolution = resolutions[resolutionsIndex];
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
        PlayerPrefs.SetInt("resolution", resolutionsIndex);
    }

    public void SetQuality(int QualityIndex)
    {
        QualitySettings.SetQualityLevel(QualityIndex);
        PlayerPrefs.SetInt("UnityGraphicsQuality", QualitySettings.GetQualityLevel());
    }

    /// <summary>
    /// Saved as 1 or 0 under full, which Start reads with a default of 1.
    /// </summary>
    public void SetFullscreen(bool isFullscreen)
    {
        Screen.fullScreen = isFullscreen;
        if (isFullscreen == true)
        {
            PlayerPrefs.SetInt("full", 1);
        }
        else
        {
            PlayerPrefs.SetInt("full", 0);
        }
    }

    /*******OPTIONS GRAPHIC*******/
    void Start()
    {
        /*****OPTIONS GRAPIC*****/
        resolutions = Screen.resolutions;
        resolutionsDropdown.ClearOptions();
        List<string> options = new List<string>();
        int currentResolutionIndex = 0;
        for (int i = 0; i < resolutions.Length; i++)
        {
            string option = resolutions[i].width + " x " + resolutions[i].height;
            options.Add(option);
            if (resolutions[i].width == Screen.currentResolution.width && resolutions[i].height == Screen.currentResolution.height)
            {
                currentResolutionIndex = i;
            }
        }
        resolutionsDropdown.AddOptions(options);
        resolutionsDropdown.RefreshShownValue();
        QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("UnityGraphicsQuality", QualitySettings.GetQualityLevel()));
        graphicsDropdown.value = QualitySettings.GetQualityLevel();
        if (PlayerPrefs.GetInt("full", 1) == 1)
        {
            fullscreenToggle.isOn = true;
            SetFullscreen(true);
        }
        else
        {
            fullscreenToggle.isOn = false;
            SetFullscreen(false);
        }
        resolutionsDropdown.value = PlayerPrefs.GetInt("resolution", currentResolutionIndex);
        PlayerPrefs.Save();
        /*****OPTIONS GRAPIC*****/
        foreach (Button element in MainButtons)
        {
            b.Add(element.name, element);
        }
        foreach (Button element in PlayButtons)
        {
            b.Add(element.name, element);
        }
        foreach (Button element in Buttons)
        {
            b.Add(element.name, element);
        }
        foreach (GameObject element in OptionsButtons)
        {
            bObj.Add(element.name, element);
        }
        ObjectsADD.transform.localPosition = new Vector3(139.76f, 13.9f, 0);
        /*		OPTIONS			*/
        source = GetComponent<AudioSource>();
        b["PlayGame"].onClick.AddListener(PlayGame);
        b["Story"].onClick.AddListener(StoryMenu);
        b["Challenge"].onClick.AddListener(ChallengeMenu);
        b["Community"].onClick.AddListener(Community);
        b["Editor"].onClick.AddListener(SelectLevEditor);
        b["Options"].onClick.AddListener(Options);
        b["Back"].onClick.AddListener(GoMainmenu);
        b["BackStory"].onClick.AddListener(GoMainStory);
        b["BackPlayMenu"].onClick.AddListener(GoMainMode);
        b["ClosedMission"].onClick.AddListener(ClosedMission);
        b["PlayLevelStory"].onClick.AddListener(GoLevelStory);
        b["BackOptions"].onClick.AddListener(GoMainmenuOptions);
        bObj["Sounds"].GetComponent<Toggle>().onValueChanged.AddListener((value) =>
        {
            // Each toggle listener passes on its new isOn value. bObj was filled from OptionsButtons earlier
            // in Start, so objects named Sounds, Music and Blood must exist.
            SoundsB(value);
        });
        bObj["Music"].GetComponent<Toggle>().onValueChanged.AddListener((value) =>
        {
            MusicB(value);
        });
        bObj["Blood"].GetComponent<Toggle>().onValueChanged.AddListener((value) =>
        {
            BloodB(value);
        });
        b["Create"].onClick.AddListener(CreateLevel);
        b["Exit"].onClick.AddListener(Exit);
        foreach (GameObject element in HelpButtons)
        {
            element.SetActive(false);
        }
        /*		OPTIONS			*/
        if (GB.Perehod == "BackPlayGame")
        {
            MainScene.SetActive(false);
            NoSoundButton = true;
            StoryMenu();
            NoSoundButton = false;
        }
        if (GB.Perehod == "BackPlayChallenge")
        {
            MainScene.SetActive(false);
            NoSoundButton = true;
            ChallengeMenu();
            NoSoundButton = false;
        }
        if (GB.Perehod == "BackGameEditor")
        {
            MainScene.SetActive(false);
            NoSoundButton = true;
            SelectLevEditor();
            NoSoundButton = false;
        }
        if (GB.Perehod == "Backcommunity")
        {
            MainScene.SetActive(false);
            NoSoundButton = true;
            Community();
            NoSoundButton = false;
        }
        if (GBgame.StartGame == false)
        {
            MainAnim.Play("start_menu");
            GBgame.StartGame = true;
        }
        else
        {
        }
        AudioSource[] sound = GameObject.Find("GameMusic").GetComponents<AudioSource>();
        sound[1].Stop();
        b["Exit"].gameObject.SetActive(false);
    }

    void scale_button(Button bt)
    {
        bt.transform.localScale = new Vector3(1.7f, 1.7f, 1.7f);
        ColorBlock colors = bt.colors;
        colors.normalColor = colors.highlightedColor;
        bt.colors = colors;
        if (bt.isActiveAndEnabled)
        {
            bt.SendMessage("Shake");
        }
    }

    void norm_button(Button bt)
    {
        bt.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        ColorBlock colors = bt.colors;
        colors.normalColor = new Color32(255, 255, 255, 255);
        // Shop and Character get dark grey normal and highlighted colours, so they stay dimmed after every
        // reset. Both names must exist in b.
        if (bt == b["Shop"] || bt == b["Character"])
        {
            colors.normalColor = new Color32(92, 92, 92, 255);
            colors.highlightedColor = new Color32(92, 92, 92, 255);
        }
        bt.colors = colors;
    }

    void Exit()
    {
        print("exit");
        Application.Quit();
    }

    void Update()
    {
    }
}
