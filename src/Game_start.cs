/*
 * Loads a level stored as LZMA-compressed JSON into the scene and sets its camera, lighting,
 * weather and music. It also tracks per-level missions and the best time in a compressed file
 * under persistentDataPath/best. Awake calls Load. On the first entry, Load builds the spline,
 * light, text and switch objects from the saved lists, and Awake keeps the Objects and Special
 * roots alive across scene loads. On later entries, while GBgame.load_level stays true, Load only
 * resets the physics of the objects that survived. missionLoad builds one UI row per mission;
 * MissionComplete, MissionCompleteTime and SaveMission recolor those rows and write progress back.
 * Scene-unload hooks tear down the kept roots and the blood objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Game_start : MonoBehaviour
{
    public GameObject Objects;
    public GameObject Special;
    public GameObject boxColliderObj;
    public PolygonCollider2D Collider2D;
    public string json;
    public SaveClass SaveJSON = new SaveClass();
    public GameObject Finish;
    public LevelName TestLev;
    public GameObject Pogoda;
    public bool MainMenu;
    public Text LevelNameText;
    public Text LevelNameStart;
    public Text BestText;
    public Text BestEnd;
    public GameObject Weather;
    public Transform parMission;
    public GameObject MenuMissionComplete;
    public Text MenuMissionCompleteText;
    /// <summary>
    /// Resources path of the level asset, built in Awake from GB.LevelName before MainMenu can
    /// overwrite that name with "menu".
    /// </summary>
    private string level_patch;
    /// <summary>
    /// One UI row per mission, in the same order as SaveJSON.m, so a mission index can be used
    /// directly as a row index.
    /// </summary>
    public List<GameObject> mission_obj = new List<GameObject>();
    /// <summary>
    /// In-memory progress per mission index. missionLoad seeds it from the best file and
    /// MissionComplete advances it; keys appear only for missions that have saved progress or have
    /// been completed this run.
    /// </summary>
    private Dictionary<int, int> progress_mission = new Dictionary<int, int>();
    public AudioClip MusicLevel;
    public AudioClip MusicStartLevel;
    /// <summary>
    /// Counts physics steps; only the value 0 matters, on the very first FixedUpdate.
    /// </summary>
    private int fixed_steps;
    private string jsonload;
    /// <summary>
    /// Best time read from the best file in missionLoad. A value of 0 means no time is stored yet,
    /// which MissionCompleteTime treats as "any time beats it".
    /// </summary>
    private float timbest;
    private JointMotor2D jm;
    /// <summary>
    /// Running counter for generated object ids, shared by load_obj, load_lights, load_text and
    /// load_switch, so ids keep increasing across all four lists in the order they are loaded.
    /// </summary>
    private int nn_load;
    /// <summary>
    /// Forwards to the Weather object by message. Only 1 (on) and 0 (off) have any effect; any
    /// other value is ignored.
    /// </summary>
    public void Rain(int act)
    {
        if (act == 1)
        {
            Weather.SendMessage("RainToggleChanged", true);
        }
        if (act == 0)
        {
            Weather.SendMessage("RainToggleChanged", false);
        }
    }
    public void Lightning(int act)
    {
        if (act == 1)
        {
            Weather.SendMessage("LightningToggleChanged", true);
        }
        if (act == 0)
        {
            Weather.SendMessage("LightningToggleChanged", false);
        }
    }
    /// <summary>
    /// Maps a whole-number percentage to a 0..1 factor: for example, 50 is sent as 0.5.
    /// </summary>
    public void Intensity(int act)
    {
        Weather.SendMessage("IntensitySliderChanged", act * 0.01f);
    }

    /// <summary>
    /// Clears the load flag so the next Awake does a full build, then destroys the persisted roots
    /// by name. It unsubscribes itself from sceneUnloaded, so a DeleteStatic registration fires
    /// only once.
    /// </summary>
    public void DeleteObj()
    {
        GBgame.load_level = false;
        Destroy(GameObject.Find("Objects"));
        Destroy(GameObject.Find("Special"));
        if (GB.LevelMenu == "community")
        {
            Destroy(GameObject.Find("Objects"));
            Destroy(GameObject.Find("Special"));
        }
        SceneManager.sceneUnloaded -= (SceneUnloaded);
    }
    /// <summary>
    /// Runs before Start, so the level is fully loaded before any Start of other objects in the
    /// scene.
    /// </summary>
    void Awake()
    {
        GB.CameraFollowOff = false;
        // A zero savCam means no saved camera position. Otherwise the camera is placed there and
        // following is switched off, which CheckpointComplete later checks.
        if (GB.savCam != new Vector3(0, 0, 0))
        {
            Camera.main.transform.position = GB.savCam;
            GB.CameraFollowOff = true;
        }
        if (GameObject.Find("Loading"))
        {
            GameObject.Find("Loading").SendMessage("FadeOut");
        }

        level_patch = "Levels/" + GB.LevelName;
        if (GB.LevelName == "Homalie")
        {
            level_patch = "Levels_m/" + GB.LevelName;
        }
        if (GB.LevelName == "Wunomol")
        {
            GB.PLAYER = 1;
        }
        // This runs after level_patch is built, so the menu scene never changes the path of the
        // level asset.
        if (MainMenu)
        {
            GB.LevelName = "menu";
        }
        GBgame.add_blood.Clear();
        GBgame.index_add = 1;
        GBgame.index_blood = 0;
        Load();
        // load_level is still false only on the first entry. The roots built by the full load are
        // then kept alive across scene reloads, and the flag is set to true so that later Awakes
        // take the physics-reset branch in Load.
        if (!GBgame.load_level && !MainMenu)
        {
            DontDestroyOnLoad(Objects);
            DontDestroyOnLoad(Special);
        }
        GBgame.load_level = true;


    }
    void StartTim()
    {
        Time.timeScale = 0;
    }
    /// <summary>
    /// In the menu the load flag is cleared again, so the next level entry rebuilds everything. For
    /// levels, the first AudioSource on GameMusic is muted. The second source is then played,
    /// stopped, or left as it is, depending on the level name and sav_timer. This needs a GameMusic
    /// object with at least two AudioSource components.
    /// </summary>
    void Start()

    {
        if (MainMenu)
        {
            GBgame.load_level = false;

        }
        else
        {

            GB.pause_start = false;
            if (GameObject.Find("GameMusic"))
            {
                GameObject.Find("GameMusic").GetComponent<AudioSource>().volume = 0F;
            }
            // sav_timer 0 starts the Loraga track. With any other value the second source is left
            // untouched, so a track that is already playing continues.
            if (GB.LevelName == "Loraga" & GB.sav_timer == 0)
            {
                AudioSource[] aSources = GameObject.Find("GameMusic").GetComponents<AudioSource>();
                aSources[1].clip = MusicLevel;
                aSources[1].volume = 0.5F;
                aSources[1].Play();
            }
            if (GB.LevelName != "Loraga" & GB.LevelName != "Wunomol")
            {
                AudioSource[] aSources = GameObject.Find("GameMusic").GetComponents<AudioSource>();
                aSources[1].Stop();
            }
            if (GB.LevelName == "Wunomol" & GB.sav_timer == 0)
            {
                AudioSource[] aSources = GameObject.Find("GameMusic").GetComponents<AudioSource>();
                aSources[1].clip = MusicStartLevel;
                aSources[1].volume = 0.3F;
                aSources[1].Play();
            }
        }
    }
    /// <summary>
    /// Registers DeleteObj to run when the current scene unloads. DeleteObj removes the handler
    /// again.
    /// </summary>
    public void DeleteStatic()
    {
        SceneManager.sceneUnloaded += (SceneUnloaded);
    }

    void SceneUnloaded(Scene scene)
    {
        DeleteObj();
    }

    public void DeleteBlood()
    {
        SceneManager.sceneUnloaded += (BloodUnloaded);
    }

    /// <summary>
    /// Removes its own handler after one run, so each DeleteBlood call cleans up once.
    /// </summary>
    void BloodUnloaded(Scene scene)
    {
        DestroyBlood();
        SceneManager.sceneUnloaded -= (BloodUnloaded);
    }

    /// <summary>
    /// Time is frozen on the first physics step of a level. The menu keeps running, and later steps
    /// do not touch timeScale.
    /// </summary>
    void FixedUpdate()
    {
        if (fixed_steps == 0 & !MainMenu)
        {
            Time.timeScale = 0;
        }
        fixed_steps++;
    }



    void go_editor()
    {

        GBgame.load_level = true;
        SceneManager.LoadScene("editor");
    }

    /// <summary>
    /// FindGameObjectsWithTag returns only active objects, so inactive blood objects are not
    /// destroyed here.
    /// </summary>
    public void DestroyBlood()
    {

        GameObject[] GOs = GameObject.FindGameObjectsWithTag("blood");
        for (int i = 0; i < GOs.Length; i++)
        {
            Destroy(GOs[i]);
        }

    }

    /// <summary>
    /// Reads the level JSON from one of three sources and overwrites SaveJSON with it. A full load
    /// or a physics reset is then chosen from GBgame.load_level. After that the player is placed,
    /// and the background, weather, light, finish marker and missions are applied. If none of the
    /// entry conditions hold, the method does nothing.
    /// </summary>
    public void Load()

    {

        if (File.Exists(Application.persistentDataPath + "/levels/" + GB.LevelName) || GB.LevelMenu == "community" || GB.LevelMenu == "playgame" || GB.LevelMenu == "challenge" | MainMenu == true)
        {

            // Source selection: the menu uses the "menu" resource; community levels use the bytes
            // already in GB.LoadLevel; playgame, challenge and Wunomol use the resource at
            // level_patch; anything else reads persistentDataPath/levels/<LevelName>. All of them
            // are LZMA-decompressed and decoded as UTF-8 JSON.
            if (MainMenu)
            {

                var compressFile = Resources.Load<TextAsset>("menu").bytes;
                var decompressFile = LZMAtools.DecompressLZMAByteArrayToByteArray(compressFile);
                jsonload = Encoding.UTF8.GetString(decompressFile);

            }
            else
            {
                if (GB.LevelMenu == "community")
                {
                    var decompressFile = LZMAtools.DecompressLZMAByteArrayToByteArray(GB.LoadLevel);
                    jsonload = Encoding.UTF8.GetString(decompressFile);
                }
                if (GB.LevelMenu == "playgame" | GB.LevelMenu == "challenge" | GB.LevelName == "Wunomol")
                {
                    var compressFile = Resources.Load<TextAsset>(level_patch).bytes;
                    var decompressFile = LZMAtools.DecompressLZMAByteArrayToByteArray(compressFile);
                    jsonload = Encoding.UTF8.GetString(decompressFile);
                }

                if (GB.LevelMenu != "community" && GB.LevelMenu != "playgame" && GB.LevelMenu != "challenge" && GB.LevelName != "Wunomol")
                {
                    var compressFile = File.ReadAllBytes(Application.persistentDataPath + "/levels/" + GB.LevelName);
                    var decompressFile = LZMAtools.DecompressLZMAByteArrayToByteArray(compressFile);
                    jsonload = Encoding.UTF8.GetString(decompressFile);
                }
            }
            // FromJsonOverwrite fills the existing SaveJSON instance rather than creating a new
            // one.
            JsonUtility.FromJsonOverwrite(jsonload, SaveJSON);
            // First entry: the id registry is emptied and every object list is rebuilt from
            // scratch. Objects must load before lights, text and switches because all of them
            // share the nn_load id counter.
            if (!GBgame.load_level)
            {

                Draw_my.all_object.Clear();

                load_obj(SaveJSON.obj);
                load_lights(SaveJSON.lig);
                load_text(SaveJSON.tex);

                load_switch(SaveJSON.sw);

                print("start load ");
            }
            else
            {
                // Reload: the objects already exist, so their saved positions and bodies are
                // restored instead of being created again. Switches are created again, but only
                // when the level has at least one object.
                if (SaveJSON.obj.Count > 0)
                {
                    load_obj_physic(SaveJSON.obj);
                    load_switch(SaveJSON.sw);
                }
                print("cont load ");
            }
            if (!MainMenu)
            {

                // A zero checkpoint means none has been reached, so the player starts at the saved
                // start point. A checkpoint exactly at the origin is therefore treated as no
                // checkpoint.
                if (GB.savCheckpoint == new Vector3(0, 0, 0))
                {
                    Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].transform.position = (Vector3)SaveJSON.player;
                }
                else
                {
                    Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].transform.position = GB.savCheckpoint;
                }

            }
            GB.Restart = false;
            Camera.main.backgroundColor = new Color(SaveJSON.b_col.x, SaveJSON.b_col.y, SaveJSON.b_col.z, 1);

            GB.b_col_on = SaveJSON.b_col_on;

            SelectPogoda();

            // 0.54 is the fallback when the level stores no light value.
            GB.Light = 0.54F;

            if (string.IsNullOrEmpty(SaveJSON.light))
            {

            }
            else
            {
                // The invariant culture makes "0.7" parse the same way on devices whose locale
                // uses a comma for decimals.
                GB.Light = float.Parse(SaveJSON.light, System.Globalization.CultureInfo.InvariantCulture);
            }

            Camera.main.SendMessage("SetLight", GB.Light);
            if (Finish)
            {

                Finish.transform.position = (Vector3)SaveJSON.fin;
            }
            if (!MainMenu)
            {
                missionLoad(SaveJSON.m);
            }
        }



    }

    /// <summary>
    /// Shows the level name with underscores turned into spaces, makes sure a best file exists, and
    /// then reads it. The best time is formatted, the old mission rows are removed, and one row per
    /// mission is built, colored from the saved progress.
    /// </summary>
    public void missionLoad(List<mission> missions)
    {
        if (LevelNameText)
        {
            string s = Regex.Replace(GB.LevelName, "_", " ");
            LevelNameText.text = s;
            LevelNameStart.text = s;
        }

        // A missing best file is created with default values first, so the read below and
        // SaveMission can always open it.
        if (!File.Exists(Application.persistentDataPath + "/best/" + GB.LevelName))
        {

            SaveBestClass savb = new SaveBestClass();
            string jsonString = JsonUtility.ToJson(savb);

            byte[] byteArray = Encoding.UTF8.GetBytes(jsonString);
            byte[] levelClassArrayCompressed = LZMAtools.CompressByteArrayToLZMAByteArray(byteArray);
            File.WriteAllBytes(Application.persistentDataPath + "/best/" + GB.LevelName, levelClassArrayCompressed);

        }
        if (File.Exists(Application.persistentDataPath + "/best/" + GB.LevelName))
        {
            var compressFile = File.ReadAllBytes(Application.persistentDataPath + "/best/" + GB.LevelName);
            var decompressFile = LZMAtools.DecompressLZMAByteArrayToByteArray(compressFile);
            jsonload = Encoding.UTF8.GetString(decompressFile);
            SaveBestClass sb = new SaveBestClass();
            JsonUtility.FromJsonOverwrite(jsonload, sb);
            // Example: b = 75.5 gives minutes 1, seconds 15 and ms 75500 % 1000 = 500, shown as
            // "01:15:500".
            if (sb.b > 0)
            {
                int minutes = Mathf.FloorToInt(sb.b / 60F);
                int seconds = Mathf.FloorToInt(sb.b % 60F);
                timbest = sb.b;
                GB.best_time = timbest;
                float ms = sb.b * 1000;
                ms %= 1000;
                BestText.text = string.Format("{0:00}:{1:00}:{2:000}", minutes, seconds, Mathf.FloorToInt(ms));
                if (BestEnd) { BestEnd.text = BestText.text; }
            }
            else { BestText.text = "00:00.000"; }

            progress_mission.Clear();
            mission_obj.Clear();
            // Passing true also collects the Images of inactive rows, so every old row is
            // destroyed before the new ones are added.
            Image[] Img = parMission.GetComponentsInChildren<Image>(true);
            foreach (var img in Img)
            {
                Destroy(img.gameObject);
            }

            int n_mission = 0;

            foreach (mission m in missions)
            {
                GameObject missionPrefab = (GameObject)Resources.Load("Sprites/M", typeof(GameObject));

                GameObject missionRow = Instantiate(missionPrefab);
                missionRow.transform.SetParent(parMission, false);
                missionRow.name = "mission";
                mission_obj.Add(missionRow);
                Text[] Txt = missionRow.GetComponentsInChildren<Text>(true);
                Txt[0].text = m.t;
                int progress = 0;
                int i = 0;
                // Scans every saved progress entry. If more than one entry carries this mission
                // index, the last one wins.
                foreach (lev_p l in sb.lev_progress)
                {
                    if (l.m == n_mission)
                    {
                        progress = sb.lev_progress[i].n;
                        progress_mission[n_mission] = progress;
                    }
                    i++;
                }

                // For rows whose m is 0, v is shown in the same minutes:seconds:milliseconds
                // format as the best time. Progress 1 colors both texts and enables the row's
                // second Image.
                if (m.m == 0)
                {
                    int minutes = Mathf.FloorToInt(m.v / 60F);
                    int seconds = Mathf.FloorToInt(m.v % 60F);
                    float ms = m.v * 1000;
                    ms %= 1000;
                    string timeText = string.Format("{0:00}:{1:00}:{2:000}", minutes, seconds, Mathf.FloorToInt(ms));
                    Txt[1].gameObject.SetActive(true);
                    Txt[1].text = timeText;
                    if (progress == 1) { Txt[0].color = new Color(1.0F, 0.776F, 0.0F); Txt[1].color = new Color(1.0F, 0.776F, 0.0F);
                        Image[] images = mission_obj[n_mission].GetComponentsInChildren<Image>(true);
                        images[1].enabled = true;
                    }
                }
                // For rows whose m is 1: when n is 1 no counter is shown. Otherwise the row shows
                // "progress / n", for example "2 / 3", and it turns colored only once progress
                // equals n.
                if (m.m == 1)
                {
                    if (m.n == 1)
                    {
                        Txt[1].text = string.Empty;
                        if (progress == 1)
                        {
                            Txt[0].color = new Color(1.0F, 0.776F, 0.0F); Txt[1].color = new Color(1.0F, 0.776F, 0.0F);
                            Image[] images = mission_obj[n_mission].GetComponentsInChildren<Image>(true);
                            images[1].enabled = true;
                        }
                    }
                    else
                    {
                        Txt[1].text = progress + " / " + m.n;
                        if (progress == m.n)
                        {
                            Txt[0].color = new Color(1.0F, 0.776F, 0.0F); Txt[1].color = new Color(1.0F, 0.776F, 0.0F);
                            Image[] images = mission_obj[n_mission].GetComponentsInChildren<Image>(true);
                            images[1].enabled = true;
                        }
                    }
                }


                n_mission++;
            }
        }

    }

    public void MissionCompleteClose()
    {
        MenuMissionComplete.SetActive(false);
    }
    /// <summary>
    /// Records progress for one mission index in the best file, and only in PlayGame or
    /// PlayChallenge mode. Every entry with a matching index is overwritten; if none matches, a new
    /// entry is appended. The file must already exist, which missionLoad guarantees.
    /// </summary>
    public void SaveMission(int n_mission, int progress)
    {
        if (GB.Perehod == "PlayGame" | GB.Perehod == "PlayChallenge")
        {
            SaveBestClass sb = new SaveBestClass();
            var compressFile = File.ReadAllBytes(Application.persistentDataPath + "/best/" + GB.LevelName);
            var decompressFile = LZMAtools.DecompressLZMAByteArrayToByteArray(compressFile);
            jsonload = Encoding.UTF8.GetString(decompressFile);
            JsonUtility.FromJsonOverwrite(jsonload, sb);
            if (sb.lev_progress.Count == 0)
            {
                sb.lev_progress.Add(new lev_p { m = n_mission, n = progress });
            }
            else
            {
                int index = 0;
                bool found = false;
                foreach (lev_p l in sb.lev_progress)
                {
                    if (l.m == n_mission)
                    {
                        sb.lev_progress[index].n = progress;
                        found = true;
                    }
                    index++;
                }
                if (!found) { sb.lev_progress.Add(new lev_p { m = n_mission, n = progress }); }

            }


            string jsonString = JsonUtility.ToJson(sb);
            print(jsonString);
            byte[] byteArray = Encoding.UTF8.GetBytes(jsonString);
            byte[] levelClassArrayCompressed = LZMAtools.CompressByteArrayToLZMAByteArray(byteArray);
            File.WriteAllBytes(Application.persistentDataPath + "/best/" + GB.LevelName, levelClassArrayCompressed);

        }
    }
    /// <summary>
    /// Writes a new best time when timeL is lower than the stored one, or when none is stored (0).
    /// Independently of that, it completes each mission whose m is 0 and whose v is not exceeded.
    /// Example: v = 60 and timeL = 58.2 completes that mission.
    /// </summary>
    public void MissionCompleteTime(float timeL)
    {

        if (timeL < timbest | timbest == 0)
        {
            SaveBestClass sav = new SaveBestClass();
            // the missions done in earlier runs stay in the best file beside the new time
            if (File.Exists(Application.persistentDataPath + "/best/" + GB.LevelName))
                JsonUtility.FromJsonOverwrite(Encoding.UTF8.GetString(LZMAtools.DecompressLZMAByteArrayToByteArray(File.ReadAllBytes(Application.persistentDataPath + "/best/" + GB.LevelName))), sav);
            sav.b = timeL;

            // The file is written only in PlayGame or PlayChallenge mode. In other modes the new
            // time is computed but discarded.
            sav.l = 0;

            if (GB.Perehod == "PlayGame" | GB.Perehod == "PlayChallenge")
            {
                string jsonString = JsonUtility.ToJson(sav);
                byte[] byteArray = Encoding.UTF8.GetBytes(jsonString);
                byte[] levelClassArrayCompressed = LZMAtools.CompressByteArrayToLZMAByteArray(byteArray);
                File.WriteAllBytes(Application.persistentDataPath + "/best/" + GB.LevelName, levelClassArrayCompressed);
            }

        }
        int n_mission = 0;
        foreach (mission m in SaveJSON.m)
        {

            if (m.m == 0 && timeL <= m.v)
            {
                MissionComplete(n_mission);
            }
            n_mission++;
        }
    }

    /// <summary>
    /// Stores the checkpoint for the next Load. The camera position is saved only while following
    /// is off, which matches the state Awake restores from savCam.
    /// </summary>
    public void CheckpointComplete(Vector3 CheckpointPos)
    {
        GB.savCheckpoint = CheckpointPos;
        if (GB.savCheckpoint != new Vector3(0, 0, 0) & GB.CameraFollowOff)
        { GB.savCam = Camera.main.transform.position; }
        
    }
    /// <summary>
    /// Updates one mission by its index into SaveJSON.m and mission_obj. Rows whose m is 0 complete
    /// at once with progress 1 and are saved immediately. Rows whose m is 1 count up by one per
    /// call until they reach n, and calls after that do nothing.
    /// </summary>
    public void MissionComplete(int n_mission)
    {
        if (SaveJSON.m[n_mission].m == 0)
        {
            if (!progress_mission.ContainsKey(n_mission))
            {
                progress_mission.Add(n_mission, 1);
            }
            Text[] Txt = mission_obj[n_mission].GetComponentsInChildren<Text>(true);
            Txt[0].color = new Color(1.0F, 0.776F, 0.0F); Txt[1].color = new Color(1.0F, 0.776F, 0.0F);
            Image[] images = mission_obj[n_mission].GetComponentsInChildren<Image>(true);
            images[1].enabled = true;
            SaveMission(n_mission, progress_mission[n_mission]);
        }
        if (SaveJSON.m[n_mission].m == 1)
        {
            if (!progress_mission.ContainsKey(n_mission))
            {
                progress_mission.Add(n_mission, 0);
            }
            Text[] Txt = mission_obj[n_mission].GetComponentsInChildren<Text>(true);

            // Example with n = 3: the first two calls show popups "1 / 3" and "2 / 3", and those
            // counts stay only in memory. The third call reaches 3, colors the row and saves it.
            // For n = 1 only the completion branch shows a popup.
            if (progress_mission[n_mission] < SaveJSON.m[n_mission].n)
            {
                progress_mission[n_mission] = progress_mission[n_mission] + 1;

                if (SaveJSON.m[n_mission].n != 1)
                {
                    Txt[1].text = progress_mission[n_mission] + " / " + SaveJSON.m[n_mission].n.ToString();
                    MenuMissionComplete.SetActive(true);
                    MenuMissionCompleteText.text = SaveJSON.m[n_mission].t + "  " + Txt[1].text;



                    // The popup hides itself three seconds later through MissionCompleteClose.
                    Invoke("MissionCompleteClose", 3F);
                }
                print("add in complete");
                if (progress_mission[n_mission] == SaveJSON.m[n_mission].n)
                {
                    print("Mission complete " + SaveJSON.m[n_mission].n);
                    MenuMissionComplete.SetActive(true);
                    if (SaveJSON.m[n_mission].n != 1)
                    {
                        MenuMissionCompleteText.text = SaveJSON.m[n_mission].t + "  " + Txt[1].text;
                    }
                    else {
                        MenuMissionCompleteText.text = SaveJSON.m[n_mission].t;
                    }
                        Txt[0].color = new Color(1.0F, 0.776F, 0.0F); Txt[1].color = new Color(1.0F, 0.776F, 0.0F);
                    Image[] images = mission_obj[n_mission].GetComponentsInChildren<Image>(true);
                    images[1].enabled = true;
                    SaveMission(n_mission, progress_mission[n_mission]);
                    Invoke("MissionCompleteClose", 3F);
                }

            }

        }
    }


    /// <summary>
    /// The Pogoda object is shown only when b_col_on is false.
    /// </summary>
    public void SelectPogoda()
    {
        if (GB.b_col_on)
        {
            Pogoda.SetActive(false);
        }
        else { Pogoda.SetActive(true); }
    }

    /// <summary>
    /// Restores the existing objects under the persisted roots for a replay instead of rebuilding
    /// them. Index a advances only for children named p, b, l or c, so those children must appear
    /// in the same order as the entries of obj_load.
    /// </summary>
    public void load_obj_physic(List<objects_prop> obj_load)
    {


        RageSpline[] spl = GameObject.Find("Objects").GetComponentsInChildren<RageSpline>(true);
        int a = 0;
        foreach (var rs in spl)
        {

            boxColliderObj = rs.gameObject;
            boxColliderObj.GetComponent<PolygonCollider2D>().isTrigger = false;
            boxColliderObj.SetActive(true);
            rs.Visible = true;
            // Objects named t are hidden and lose collision.
            if (rs.gameObject.name == "t")

            {
                rs.Visible = false;
                if (rs.gameObject.GetComponent<PolygonCollider2D>())


                {
                    rs.gameObject.GetComponent<PolygonCollider2D>().enabled = false;

                }


            }

            if (rs.gameObject.name == "p" | rs.gameObject.name == "b" | rs.gameObject.name == "l" | rs.gameObject.name == "c")
            {
                if (rs.gameObject.GetComponent<TriggerAct>())
                {
                    DestroyImmediate(rs.gameObject.GetComponent<TriggerAct>());
                }
                // Objects flagged reload have their first child, constant force, hinge and body
                // removed. Their saved position and scale come back, their rotation is reset to
                // zero, and the flag is cleared. The object is inactive while this happens.
                if (rs.reload)
                {
                    boxColliderObj.SetActive(false);

                    Rigidbody2D rdPh;
                    rdPh = boxColliderObj.GetComponent<Rigidbody2D>();
                    rs.gameObject.GetComponent<PolygonCollider2D>().enabled = true;
                    if (rdPh)
                    {
                        Transform[] transforms = boxColliderObj.GetComponentsInChildren<Transform>(true);
                        if (transforms.Length > 1)
                        {
                            DestroyImmediate(transforms[1].gameObject);
                        }
                        ConstantForce2D conF = boxColliderObj.GetComponent<ConstantForce2D>();
                        if (conF)
                        {
                            Destroy(conF);
                        }

                        HingeJoint2D hinge = boxColliderObj.GetComponent<HingeJoint2D>();
                        DestroyImmediate(hinge);
                        Rigidbody2D rd = boxColliderObj.GetComponent<Rigidbody2D>();
                        rd.isKinematic = true;
                        DestroyImmediate(rd);

                        DestroyImmediate(rdPh);
                    }

                    boxColliderObj.transform.position = new Vector3(obj_load[a].p.x, obj_load[a].p.y, obj_load[a].p.z);
                    boxColliderObj.transform.eulerAngles = new Vector3(0, 0, 0);
                    boxColliderObj.transform.localScale = new Vector3(obj_load[a].s.x, obj_load[a].s.y, 1);
                    boxColliderObj.SetActive(true);
                    rs.reload = false;
                }
                if (obj_load[a].i != 0)
                {
                    Renderer renderer = rs.GetComponent<Renderer>();
                    if (rs.light == 1) { rs.GetComponent<Renderer>().material = new Material(Shader.Find("Sprites/SFSoftShadowNoLight")); }
                    renderer.material = new Material(renderer.material);
                    renderer.material.SetInt("_Reff", 0);
                }

                // o codes: 1 makes the collider a disabled trigger, 2 moves the object to the
                // "player only" layer, and 3 to the "objects only" layer.
                if (obj_load[a].m == 0)
                {
                    if (obj_load[a].o == 1)
                    {
                        rs.gameObject.GetComponent<PolygonCollider2D>().isTrigger = true;
                        if (rs.gameObject.GetComponent<PolygonCollider2D>())


                        {
                            rs.gameObject.GetComponent<PolygonCollider2D>().enabled = false;

                        }

                    }
                    if (obj_load[a].o == 2)
                    {
                        boxColliderObj.layer = LayerMask.NameToLayer("player only");
                    }
                    if (obj_load[a].o == 3)
                    {
                        boxColliderObj.layer = LayerMask.NameToLayer("objects only");
                    }
                }
                // Objects with mass regain their saved position, rotation and scale. They get a
                // body if they have none; otherwise the body type is set to Static and then back
                // to Dynamic. Velocity is then zeroed so that motion from the last run does not
                // carry over.
                if (obj_load[a].m > 0)
                {
                    boxColliderObj = rs.gameObject;
                    boxColliderObj.transform.position = new Vector3(obj_load[a].p.x, obj_load[a].p.y, obj_load[a].p.z);
                    boxColliderObj.transform.rotation = Quaternion.AngleAxis(obj_load[a].r, Vector3.forward);
                    boxColliderObj.transform.localScale = new Vector3(obj_load[a].s.x, obj_load[a].s.y, 1);
                    GB.Rage = rs;
                    Renderer renderer = GB.Rage.GetComponent<Renderer>();
                    if (obj_load[a].o == 1)
                    {
                        rs.gameObject.GetComponent<PolygonCollider2D>().isTrigger = true;
                        if (rs.gameObject.GetComponent<PolygonCollider2D>())


                        {
                            rs.gameObject.GetComponent<PolygonCollider2D>().enabled = false;

                        }
                    }
                    if (obj_load[a].o == 2)
                    {
                        boxColliderObj.layer = LayerMask.NameToLayer("player only");
                    }
                    if (obj_load[a].o == 3)
                    {
                        boxColliderObj.layer = LayerMask.NameToLayer("objects only");
                    }

                    if (obj_load[a].m > 0)
                    {
                        renderer.material.SetInt("_Reff", 0);
                        GB.Rage.tag = "dynamic";
                        if (!boxColliderObj.GetComponent<Rigidbody2D>())
                        {
                            Rigidbody2D rd = boxColliderObj.AddComponent<Rigidbody2D>();
                            rd.mass = obj_load[a].m;

                            rd.interpolation = RigidbodyInterpolation2D.Interpolate;
                            rd.sleepMode = RigidbodySleepMode2D.NeverSleep;
                        }
                        else
                        {
                            Rigidbody2D rd = boxColliderObj.GetComponent<Rigidbody2D>();
                            rd.bodyType = RigidbodyType2D.Static;
                            rd.bodyType = RigidbodyType2D.Dynamic;
                        }
                    }
                    Rigidbody2D body = boxColliderObj.GetComponent<Rigidbody2D>();
                    body.velocity = Vector2.zero;
                    body.angularVelocity = 0;
                }

                a++;
            }
        }

        // In the Special root, objects named s are hidden without collision and objects named w
        // are deactivated.
        RageSpline[] spl2 = GameObject.Find("Special").GetComponentsInChildren<RageSpline>(true);
        foreach (var rs in spl2)
        {
            boxColliderObj = rs.gameObject;
            boxColliderObj.GetComponent<PolygonCollider2D>().isTrigger = false;
            if (rs.gameObject.name == "s")
            {
                rs.Visible = false;
                if (rs.gameObject.GetComponent<PolygonCollider2D>())


                {
                    rs.gameObject.GetComponent<PolygonCollider2D>().enabled = false;

                }

            }
            if (rs.gameObject.name == "w")
            {
                rs.gameObject.SetActive(false);

            }
        }

    }


    /// <summary>
    /// Creates each saved light under Special. On a first load it registers GB.Rage, as it stands
    /// after the create call, under its saved id, or under the next nn_load value when the saved id
    /// is 0. Dictionary.Add throws if an id is already present, so saved ids must not repeat or
    /// collide with generated ones.
    /// </summary>
    public void load_lights(List<lights_prop> obj_load)
    {

        for (int a = 0; a < obj_load.Count; a++)
        {
            editorF.CreateLight(obj_load[a].p.x,
                   obj_load[a].p.y,
                   obj_load[a].r,
                   new Color(obj_load[a].c.x, obj_load[a].c.y, obj_load[a].c.z, obj_load[a].c.w),
                   obj_load[a].w,
                   obj_load[a].h,
                   obj_load[a].t,
                   obj_load[a].i,
                   obj_load[a].z,
                   Special.transform, false, obj_load[a].gr);

            if (!GBgame.load_level)
            {
                if (obj_load[a].n == 0)
                {
                    nn_load++;
                    GB.Rage.id = nn_load;
                    Draw_my.all_object.Add(GB.Rage.id, GB.Rage);
                }
                else
                {
                    nn_load++;
                    GB.Rage.id = obj_load[a].n;
                    Draw_my.all_object.Add(GB.Rage.id, GB.Rage);
                }
            }
        }
    }
    /// <summary>
    /// Creates each saved text under Objects and registers it the same way as lights. It then
    /// disables the collider on GB.Rage, so text never collides.
    /// </summary>
    public void load_text(List<text_prop> obj_load)
    {
        for (int a = 0; a < obj_load.Count; a++)
        {
            editorF.CreateText(obj_load[a].p,
                   obj_load[a].r,
                   new Color(obj_load[a].c.x, obj_load[a].c.y, obj_load[a].c.z, obj_load[a].c.w),
                   obj_load[a].t,
                   obj_load[a].i,
                   obj_load[a].l,
                   obj_load[a].z,
                   Objects.transform, obj_load[a].a, obj_load[a].s, false, obj_load[a].gr);
            if (!GBgame.load_level)
            {
                if (obj_load[a].n == 0)
                {
                    nn_load++;
                    GB.Rage.id = nn_load;
                    Draw_my.all_object.Add(GB.Rage.id, GB.Rage);
                }
                else
                {
                    nn_load++;
                    GB.Rage.id = obj_load[a].n;
                    Draw_my.all_object.Add(GB.Rage.id, GB.Rage);
                }
            }

            if (GB.Rage.gameObject.GetComponent<PolygonCollider2D>())


            {
                GB.Rage.gameObject.GetComponent<PolygonCollider2D>().enabled = false;

            }

        }

    }

    /// <summary>
    /// Creates each saved switch under Special and registers it with the same id rule as lights and
    /// texts.
    /// </summary>
    public void load_switch(List<switch_prop> obj_load)
    {
        for (int a = 0; a < obj_load.Count; a++)
        {
            editorF.CreateSwitch(obj_load[a].p.x,
                   obj_load[a].p.y,
                   obj_load[a].r,
                   new Color(obj_load[a].c.x, obj_load[a].c.y, obj_load[a].c.z, obj_load[a].c.w),
                   obj_load[a].z,
                   obj_load[a].o1,
                   obj_load[a].o2,
                   obj_load[a].i,
                   obj_load[a].a,
                   obj_load[a].o,
                   obj_load[a].m,
                   obj_load[a].mi,
                   obj_load[a].ch,
                   obj_load[a].w,
                   Special.transform, false, obj_load[a].gr);
            if (!GBgame.load_level)
            {
                if (obj_load[a].n == 0)
                {
                    nn_load++;
                    GB.Rage.id = nn_load;
                    Draw_my.all_object.Add(GB.Rage.id, GB.Rage);
                }
                else
                {
                    nn_load++;
                    GB.Rage.id = obj_load[a].n;
                    Draw_my.all_object.Add(GB.Rage.id, GB.Rage);
                }
            }
        }
    }


    public void load_obj2(List<objects_prop> obj_load)
    {


    }

    /// <summary>
    /// Builds one spline object per saved entry under Objects, tagged "drag", with its saved
    /// transform and fill color. It registers each object's id and applies sorting, material,
    /// collider, physics material, layer and an optional Rigidbody2D.
    /// </summary>
    public void load_obj(List<objects_prop> obj_load)
    {
        for (int a = 0; a < obj_load.Count; a++)

        {


            boxColliderObj = new GameObject();
            boxColliderObj.name = obj_load[a].t;
            boxColliderObj.tag = "drag";
            boxColliderObj.transform.position = new Vector3(obj_load[a].p.x, obj_load[a].p.y, obj_load[a].p.z);
            boxColliderObj.transform.rotation = Quaternion.AngleAxis(obj_load[a].r, Vector3.forward);
            boxColliderObj.transform.localScale = new Vector3(obj_load[a].s.x, obj_load[a].s.y, 1);

            GB.Rage = boxColliderObj.AddComponent<RageSpline>();

            GB.Rage.SetFill(RageSpline.Fill.Solid);

            GB.Rage.SetFillColor1(new Color(obj_load[a].c.x, obj_load[a].c.y, obj_load[a].c.z, obj_load[a].c.w));


            // The first two points are set in place and every point from index 2 on is appended.
            // Each entry's v must therefore hold at least two points.
            GB.Rage.SetNatural(0, obj_load[a].v[0].natural);
            GB.Rage.SetPoint(0, obj_load[a].v[0].point);
            GB.Rage.SetInControlPositionPointSpace(0, obj_load[a].v[0].inCtrl);
            GB.Rage.SetOutControlPositionPointSpace(0, obj_load[a].v[0].outCtrl);

            GB.Rage.SetNatural(1, obj_load[a].v[1].natural);
            GB.Rage.SetPoint(1, obj_load[a].v[1].point);
            GB.Rage.SetInControlPositionPointSpace(1, obj_load[a].v[1].inCtrl);
            GB.Rage.SetOutControlPositionPointSpace(1, obj_load[a].v[1].outCtrl);

            for (int b = 2; b < obj_load[a].v.Length; b++)
            {
                GB.Rage.AddPoint(b, obj_load[a].v[b].point);
                GB.Rage.SetNatural(b, obj_load[a].v[b].natural);
                GB.Rage.SetInControlPositionPointSpace(b, obj_load[a].v[b].inCtrl);
                GB.Rage.SetOutControlPositionPointSpace(b, obj_load[a].v[b].outCtrl);
            }



            GB.Rage.VertexDensity = obj_load[a].g;
            GB.Rage.antiAliasingWidth = 0.0f;


            GB.Rage.LockPhysicsToAppearence = true;

            // Objects named l become open outlines with line physics and width w. All others are
            // filled shapes with polygon physics.
            if (GB.Rage.name == "l")
            {

                GB.Rage.SetOutline(RageSpline.Outline.Free);
                GB.Rage.fill = RageSpline.Fill.None;
                GB.Rage.SetPhysics(RageSpline.Physics.Line);
                GB.Rage.corners = RageSpline.Corner.Beak;

                GB.Rage.SetOutlineColor1(new Color(obj_load[a].c.x, obj_load[a].c.y, obj_load[a].c.z, obj_load[a].c.w));
                GB.Rage.OutlineWidth = obj_load[a].w;
            }


            else
            {
                GB.Rage.SetPhysics(RageSpline.Physics.Polygon);


            }
            GB.Rage.layer = obj_load[a].i;
            GB.Rage.shadow = obj_load[a].h;
            GB.Rage.light = obj_load[a].li;
            // The PolygonCollider2D is read only after this mesh refresh.
            GB.Rage.RefreshMeshInEditor(true, true, true);
            GB.Rage.gameObject.GetComponent<PolygonCollider2D>().isTrigger = false;
            if (obj_load[a].o == 1)
            {
                GB.Rage.gameObject.GetComponent<PolygonCollider2D>().isTrigger = true;
                if (GB.Rage.gameObject.GetComponent<PolygonCollider2D>())


                {
                    GB.Rage.gameObject.GetComponent<PolygonCollider2D>().enabled = false;

                }
            }

            Renderer renderer = GB.Rage.GetComponent<Renderer>();
            // Example: i = 2 selects the sorting layer "z 2", and l orders the object within that
            // layer.
            renderer.sortingLayerName = "z " + obj_load[a].i;
            renderer.sortingOrder = obj_load[a].l;

            if (obj_load[a].n == 0)
            {
                nn_load++;
                GB.Rage.id = nn_load;
                Draw_my.all_object.Add(GB.Rage.id, GB.Rage);
            }
            else
            {
                nn_load++;
                GB.Rage.id = obj_load[a].n;
                Draw_my.all_object.Add(GB.Rage.id, GB.Rage);
            }
            if (obj_load[a].li == 1) { GB.Rage.GetComponent<Renderer>().material = new Material(Shader.Find("Sprites/SFSoftShadowNoLight")); }
            // Each object gets its own material copy, so the per-object shader settings below do
            // not leak into other objects.
            renderer.material = new Material(renderer.material);
            renderer.material.name = "newMat";
            editorF.LightZ(obj_load[a].i, renderer);
            if (obj_load[a].i != 0)
            {
                renderer.material = new Material(renderer.material);
                renderer.material.SetInt("_Reff", 0);
            }

            // Triggers get no physics material. Example: f = 5 gives friction 5 × 5 × 0.01 = 0.25,
            // and b = 10 gives bounciness 10 × 0.02 = 0.2.
            if (obj_load[a].o != 1)
            {
                PhysicsMaterial2D physicsMaterial2D = new PhysicsMaterial2D();
                physicsMaterial2D.name = "m";
                physicsMaterial2D.friction = obj_load[a].f * obj_load[a].f * 0.01F;
                physicsMaterial2D.bounciness = obj_load[a].b * 0.02F;
                PolygonCollider2D polyCol = boxColliderObj.GetComponent<PolygonCollider2D>();
                polyCol.sharedMaterial = physicsMaterial2D;
            }

            if (obj_load[a].o == 2)
            {
                boxColliderObj.layer = LayerMask.NameToLayer("player only");
            }

            if (obj_load[a].o == 3)
            {
                boxColliderObj.layer = LayerMask.NameToLayer("objects only");
            }

            boxColliderObj.transform.parent = Objects.transform;

            // A positive mass makes the object a physics body. Its tag then changes from "drag" to
            // "dynamic", which load_obj_physic keeps on reloads.
            if (obj_load[a].m > 0)
            {
                renderer.material.SetInt("_Reff", 0);

                Rigidbody2D rd = boxColliderObj.AddComponent<Rigidbody2D>();
                rd.mass = obj_load[a].m;

                rd.interpolation = RigidbodyInterpolation2D.Interpolate;
                GB.Rage.tag = "dynamic";


            }



        }
    }
}
