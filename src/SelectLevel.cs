/*
 * Builds the grid of level buttons for the menu named by GB.LevelMenu and starts the level the
 * player picks. LoadLevels chooses the row and page sizes and the prefab, creates the first strip,
 * then feeds names into LevelName: from fixed arrays, from files in the levels folder, or from the
 * paged server reply in get_lev_data. CreateObject turns the next name into a button, places it
 * into strips and rows, and records its index per row in d_levels. GoLevel and StartLevelStory set
 * GB values and instantiate the loading canvas. RemoveLevels resets the counters and clears the
 * static lists so that a later LoadLevels starts again from index zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using System.Linq;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine.Networking;
using UnityEngine.UI;
using System;

public class SelectLevel : MonoBehaviour
{
    public GameObject content;
    public GameObject levs;
    /// <summary>
    /// Number of cells created so far, which is also the index of the next cell in Levels,
    /// LevelName and LevelUser.
    /// </summary>
    int count;
    /// <summary>
    /// Cells placed in the current row, reset to zero when it reaches NumberRow.
    /// </summary>
    int count_r;
    /// <summary>
    /// Index in str of the strip that new cells are parented to.
    /// </summary>
    int n_scr;
    public static data_levels d_levels = new data_levels();//уровни выбора
    public static List<string> LevelName = new List<string>();
    public int EditorNumberLevel;
    public int EditorNumberRow;
    /// <summary>
    /// Cells per strip; CreateObject opens a new strip each time count reaches a multiple of this.
    /// </summary>
    int NumberLevel;
    int NumberRow;
    public static SettingsClass SettingsJSON = new SettingsClass();
    int AllLevels;
    /// <summary>
    /// Position of the next cell before the WeightHeight offset is added.
    /// </summary>
    Vector2 Pos;
    public Vector2 PosStart;
    public Vector2 WeightHeight;
    public int select_lev_x;
    public int select_lev_y;
    public int level_sdv;
    public int level_sdv_mov;
    [Header("Editor")]
    public List<GameObject> Levels = new List<GameObject>();
    private List<string> LevelUser = new List<string>();
    public List<GameObject> str = new List<GameObject>();
    private string prefabName = "Sprites/LevelSelect";

    public static JSON_levels LevJSON = new JSON_levels();//компонента для записи ответа из мд

    int Levels_pos;
    int i_lev;
    /// <summary>
    /// Set while a server page is being requested, so Update does not start a second request for
    /// the same page.
    /// </summary>
    bool LOAD;
    Transform[] levelChildren;
    int n_l;

    /// <summary>
    /// Downloads the community level bytes, stores them in GB.LoadLevel and only then instantiates
    /// the loading canvas, so the bytes are in place before it appears. A failed download does
    /// neither.
    /// </summary>
    IEnumerator loadLevelURL(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null) yield break;
        GB.LoadLevel = www.bytes;
        GB.Perehod = "community";
        d_levels.lev.Clear();
        
        GameObject loadingPrefab = (GameObject)Resources.Load("Sprites/CanvasLoading", typeof(GameObject));
        Instantiate(loadingPrefab, loadingPrefab.transform.position, loadingPrefab.transform.rotation);
    }
   
    [Header("Story")]
    public GameObject ContentStory;
    public GameObject LevsStory;
    public int StoryNumberLevel;
    public int StoryNumberRow;
    bool start_load;
  public void StartLevelStory(string levName)
    {
        GB.Perehod = "PlayGame";
        if(GB.LevelMenu=="challenge") { GB.Perehod = "PlayChallenge"; }
        GB.LevelName = levName;
        d_levels.lev.Clear();
        GameObject loadingPrefab = (GameObject)Resources.Load("Sprites/CanvasLoading", typeof(GameObject));
        Instantiate(loadingPrefab, loadingPrefab.transform.position, loadingPrefab.transform.rotation);
    }
  
    /// <summary>
    /// Runs from a cell's button with that cell's name and index; menus other than community and
    /// leveleditor do nothing here.
    /// </summary>
    public void GoLevel(string levName,int index)
    {
        if (GB.LevelMenu == "community")
        {
            // LevelUser is indexed by the button's own cell index, so the author shown for the
            // loaded level matches the clicked cell.
            String author = System.Text.RegularExpressions.Regex.Replace(LevelUser[index], "_", " ");
            GB.LevUser= author;
            GB.LevelName = levName;
            StartCoroutine(loadLevelURL("http://levels.example/dr2/lev/" + levName));
        }
        if (GB.LevelMenu == "leveleditor")
        {
            GB.Perehod = "GameEditor";
            GB.LevelName = levName;
            d_levels.lev.Clear();
            GameObject loadingPrefab = (GameObject)Resources.Load("Sprites/CanvasLoading", typeof(GameObject));
            Instantiate(loadingPrefab, loadingPrefab.transform.position, loadingPrefab.transform.rotation);
        }
    }

    /// <summary>
    /// Requests one page of community levels, with an offset of 24 per page: sdv 2 asks from s=48.
    /// </summary>
    IEnumerator get_lev_data(int sdv)
    {
        string url = "http://levels.example/dr2/get_lev_data_mob.php" +
                    "?t=levels" +
                    "&c=date" +
                    "&n=DESC"+
                    "&s=" + sdv * 24;//number levels for load
        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            
            // The reply overwrites the static LevJSON in place, so par holds only this page's
            // entries.
            JsonUtility.FromJsonOverwrite(www.text, LevJSON);
            
            // AllLevels is what Update compares count against to decide whether more pages remain.
            AllLevels = int.Parse(LevJSON.n);
            foreach (LevPar item in LevJSON.par)
            {
                

                // Name and user are appended before CreateObject, because CreateObject reads them
                // at index count.
                LevelName.Add(item.name);
                LevelUser.Add(item.user);
                CreateObject();
            }
            Invoke("LoadPage", 0.1f);

            LOAD = false;
        }
        else
        {
            Debug.Log("ERROR: " + www.error);
        }
    }

    /// <summary>
    /// Returns null when the file does not exist; the 2x2 size is only a placeholder until
    /// LoadImage sets the real size.
    /// </summary>
    public static Texture2D LoadPNG(string filePath)
    {

        Texture2D tex = null;

        if (System.IO.File.Exists(filePath))
        {
            byte[] fileData = System.IO.File.ReadAllBytes(filePath);
            tex = new Texture2D(2, 2);
            tex.LoadImage(fileData); //..this will auto-resize the texture dimensions.
        }
        return tex;
    }
    IEnumerator loadImage(RawImage obj, String url)
    {

        WWW www = new WWW(url);
        yield return www;
        // The material is copied first, so the new texture stays on this image rather than on a
        // material other images share.
        obj.material = new Material(obj.material);
        obj.material.mainTexture = www.texture;
    }
    
    IEnumerator loadImageURL(RawImage obj, String url)  //WWW
    {

        WWW www = new WWW(url);
        yield return www;
        obj.material = new Material(obj.material);
        obj.material.mainTexture = www.texture;
    }
    /// <summary>
    /// Creates the button for LevelName[count] and advances the layout: the position, the row
    /// counter and the d_levels row lists all move one cell forward.
    /// </summary>
    public void CreateObject()
    {
        Levels.Add((Instantiate(Resources.Load(prefabName))) as GameObject);//создание объекта в холдере
        RectTransform rect = Levels[count].GetComponent<RectTransform>();
        Levels[count].name = "L" + count;
        // A new strip starts at count 24, 48 and so on when NumberLevel is 24; the first strip
        // comes from LoadLevels, so n_scr is 0 until then.
        if (count == NumberLevel * (n_scr + 1))//если первая ячейка
        {
            Pos = PosStart;
            n_scr++;
            str.Add((Instantiate(Resources.Load("Sprites/LevelStr"))) as GameObject);//создание объекта в холдере
            if (GB.LevelMenu == "playgame")
            {
                str[n_scr].transform.SetParent(LevsStory.transform);
            }
            else
            {
                str[n_scr].transform.SetParent(levs.transform);
            }
            // A new strip is placed far from the origin and is not moved again by this method.
            str[n_scr].transform.localPosition = new Vector3(99999, 99999, 0);
            str[n_scr].name = "str"+n_scr;
            str[n_scr].transform.localScale = new Vector3(1, 1, 1);
        }
        Levels[count].transform.SetParent(str[n_scr].transform);
        rect.anchoredPosition3D = new Vector3(Pos.x + WeightHeight.x, Pos.y + WeightHeight.y, 0);
        Levels[count].transform.localScale = new Vector3(1, 1, 1);

        Text[] labels;
        labels = Levels[count].transform.GetComponentsInChildren<Text>();
        string result = Regex.Replace(LevelName[count], "_", " ");
        labels[0].text = result;

        // Copies of the name and index are captured, because the lambda would otherwise read the
        // count field at click time, after it has moved on.
        string name_old = LevelName[count];
        int sav_count = count;
        Button btn = Levels[count].GetComponent<Button>();

        
        btn.onClick.AddListener(() => GoLevel(name_old,sav_count));
      

        RawImage[] images = Levels[count].transform.GetComponentsInChildren<RawImage>();

        // Story and challenge cells take their thumbnail from a Resources texture named after the
        // level, and their label is moved down by 14.
        if (GB.LevelMenu == "playgame"|(GB.LevelMenu == "challenge"))
        {
                labels[0].gameObject.transform.localPosition = new Vector3(labels[0].gameObject.transform.localPosition.x, labels[0].gameObject.transform.localPosition.y - 14, labels[0].gameObject.transform.localPosition.z);

                Texture2D SavTex = Resources.Load<Texture2D>("Levels/" + LevelName[count]);
                
                images[0].texture = SavTex;



            // For every cell but the first, the file under best/ named by GB.LevelName is read,
            // LZMA-decompressed, decoded as UTF-8 and parsed into a SaveBestClass.
            if (count > 0)
            {
                // Загрузка массива данных из файла
                byte[] buffer = File.ReadAllBytes(Application.persistentDataPath + "/best/" + GB.LevelName);
                // Распаковка данных
                byte[] decompressedBytes = LZMAtools.DecompressLZMAByteArrayToByteArray(buffer);
                // Распаковка данных
                string decompressedsStrings = Encoding.UTF8.GetString(decompressedBytes);
                // Размещение сохраненного объекта контейнера
                SaveBestClass savBest_lev = new SaveBestClass();
                // Загрузка сохраненного уровня
                JsonUtility.FromJsonOverwrite(decompressedsStrings, savBest_lev);

                

            }
        }
        if (GB.LevelMenu == "leveleditor")
        {

            labels[0].gameObject.transform.localPosition = new Vector3(labels[0].gameObject.transform.localPosition.x, labels[0].gameObject.transform.localPosition.y - 14, labels[0].gameObject.transform.localPosition.z);
            // Editor thumbnails are the level name plus .jpg in the same folder and load only if
            // that file exists.
            if (System.IO.File.Exists(Application.persistentDataPath + "/levels/" + LevelName[count] + ".jpg") == true)
            {
                StartCoroutine(loadImage(images[0], "file://" + Application.persistentDataPath + "/levels/" + LevelName[count] + ".jpg"));
            }
        }

        if (GB.LevelMenu == "community")
        {
            // Community cells have a second Text that shows the author, with underscores turned
            // into spaces.
            String author = System.Text.RegularExpressions.Regex.Replace(LevelUser[count], "_", " ");
            labels[1].text = author;
            StartCoroutine(loadImageURL(images[0], "http://levels.example/dr2/lev_im/" + LevelName[count] + ".jpg"));
        }
        count_r++;
        // The cell's index goes into the current row's list, which the scale methods use to map a
        // grid position back into Levels.
        d_levels.lev[i_lev].n.Add(count);
        count++;
        // With NumberRow 3 the x values run x0+W, x0+2W, x0+3W; after the third cell, x0+2W minus
        // (NumberRow - 1) widths brings x back to x0, and y drops by one height.
        if (count_r == NumberRow)
        {
            Pos.x = Pos.x - (WeightHeight.x * (NumberRow - 1));
            Pos.y = Pos.y - WeightHeight.y;
            i_lev++;
            d_levels.lev.Add(new lev_prop());
            count_r = 0;
        }
        else
        {
            Pos.x = Pos.x + WeightHeight.x;
        }

    }
    /// <summary>
    /// Destroys every child under the active root except objects named Levels or Content, which
    /// keeps the root itself, then zeroes every counter and list so indices start again at 0.
    /// </summary>
    public void RemoveLevels()
    {
        if (GB.LevelMenu == "playgame"|(GB.LevelMenu == "challenge"))
        {
            levelChildren = LevsStory.GetComponentsInChildren<Transform>(true);
        }
        else
        {
            levelChildren = levs.transform.GetComponentsInChildren<Transform>(true);
        }
        foreach (Transform child in levelChildren)
        {
            if ((child.name != "Levels") & (child.name != "Content"))
            {
                Destroy(child.gameObject);
            }
        }
        
        Levels.Clear();
        str.Clear();
        LevelName.Clear();
        LevelUser.Clear();
        n_scr = 0;
        count = 0;
        count_r = 0;
        level_sdv = 0;
        level_sdv_mov = 0;
        select_lev_x = 0;
        select_lev_y = 0;
        Pos = PosStart;
        i_lev = 0;
        start_load = false;
        // Resets the shared scroll page, so the next layout opens on its first page.
        ScrollSnapRect.startingPage = 0;
        d_levels.lev.Clear();
    }

    /// <summary>
    /// Story and challenge skip StartPage; the other menus send it to content, and the editor also
    /// records the current y of levs.
    /// </summary>
    public void LoadPage()
    {
        if (GB.LevelMenu == "playgame"|GB.LevelMenu == "challenge")
        {
        }
        else
        {
            content.SendMessage("StartPage");
        }

        if (GB.LevelMenu == "leveleditor")
        {
            Levels_pos = (int)levs.transform.localPosition.y;
        }
    }

    /// <summary>
    /// Story and challenge only record the names and pass the array to ContentStory through
    /// StartLoad; the other menus build each cell here.
    /// </summary>
    public void ADDPlayLEV(string[] n_lev)
    {
        if ((GB.LevelMenu == "playgame") | (GB.LevelMenu == "challenge"))
        {
            foreach (string lev_name in n_lev)
            {
                
                LevelName.Add(lev_name);
            }
            ContentStory.SendMessage("StartLoad", n_lev);
        }
        else
        {
            foreach (string lev_name in n_lev)
            {
                LevelName.Add(lev_name);
                CreateObject();
                LoadPage();
            }
        }
    }

    
    /// <summary>
    /// Each branch adds the first row entry and the first strip at the origin before any cell is
    /// created, because CreateObject writes into d_levels.lev[i_lev] and str[n_scr].
    /// </summary>
    public void LoadLevels()
    {
        if (GB.LevelMenu == "playgame")
        {
            NumberRow = StoryNumberRow;
            NumberLevel = StoryNumberLevel;
            prefabName = "Sprites/LevelStory";
            d_levels.lev.Add(new lev_prop());
            Pos = PosStart;
            str.Add((Instantiate(Resources.Load("Sprites/LevelStr"))) as GameObject);//создание объекта в холдере
            str[n_scr].transform.SetParent(LevsStory.transform);
            str[n_scr].transform.localPosition = new Vector3(0, 0, 0);
            str[n_scr].name = "str" + n_scr;
            str[n_scr].transform.localScale = new Vector3(1, 1, 1);
            string[] Levels_get = new string[]{"Wunomol","Homalie"};
            ADDPlayLEV(Levels_get);
            Invoke("LoadPage", 0.1f);
        }
        if (GB.LevelMenu == "challenge")
        {
            NumberRow = StoryNumberRow;
            NumberLevel = StoryNumberLevel;
            prefabName = "Sprites/LevelStory";
            d_levels.lev.Add(new lev_prop());
            Pos = PosStart;
            str.Add((Instantiate(Resources.Load("Sprites/LevelStr"))) as GameObject);//создание объекта в холдере
            str[n_scr].transform.SetParent(LevsStory.transform);
            str[n_scr].transform.localPosition = new Vector3(0, 0, 0);
            str[n_scr].name = "str" + n_scr;
            str[n_scr].transform.localScale = new Vector3(1, 1, 1);//export level name for playing
            string[] Levels_get = new string[] { "Loraga", "Rotania", "Sawjup", "Bigst", "Slabox", "Kiballax" };
            ADDPlayLEV(Levels_get);
            Invoke("LoadPage", 0.1f);
        }
        if (GB.LevelMenu == "community")
        {
            NumberRow = EditorNumberRow;
            NumberLevel = EditorNumberLevel;
            prefabName = "Sprites/LevelSelect";
            // The coroutine starts before the strip is created, but it waits for the download
            // before calling CreateObject, so the strip exists by then.
            StartCoroutine(get_lev_data(0));

            d_levels.lev.Add(new lev_prop());
            Pos = PosStart;
            str.Add((Instantiate(Resources.Load("Sprites/LevelStr"))) as GameObject);//создание объекта в холдере
            str[n_scr].transform.SetParent(levs.transform);
            str[n_scr].transform.localPosition = new Vector3(0, 0, 0);
            str[n_scr].name = "str" + n_scr;
            str[n_scr].transform.localScale = new Vector3(1, 1, 1);
        }
        if (GB.LevelMenu == "leveleditor")
        {
            NumberRow = EditorNumberRow;
            NumberLevel = EditorNumberLevel;
            prefabName = "Sprites/LevelSelect";
            d_levels.lev.Add(new lev_prop());
            Pos = PosStart;
            str.Add((Instantiate(Resources.Load("Sprites/LevelStr"))) as GameObject);//создание объекта в холдере
            str[n_scr].transform.SetParent(levs.transform);
            str[n_scr].transform.localPosition = new Vector3(0, 0, 0);
            str[n_scr].name = "str" + n_scr;
            str[n_scr].transform.localScale = new Vector3(1, 1, 1);
            //import level name for editor
            n_l = 0;
            foreach (string file in Directory.GetFiles(Application.persistentDataPath + "/levels"))
            {
                string checkName = Path.GetFileName(file);
                // Only file names with no dot count as levels; this keeps the .jpg thumbnails out
                // of the list.
                if (!checkName.Contains("."))
                {
                    LevelName.Add(Path.GetFileName(file));
                    CreateObject();
                    LoadPage();
                }
            }


        }

    }



    void scale_norm()
    {
        // Maps the grid selection to a cell: with NumberRow 3, row 1 column 2 gives index 5.
        int cell = d_levels.lev[select_lev_y].n[select_lev_x];
        Levels[cell].gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        
        
    }

    void scale_icon1()
    {
        // Skipped while SelectMenu.showMenu is playgame or challenge.
        if ((SelectMenu.showMenu != "playgame") & (SelectMenu.showMenu != "challenge"))
        {

            int cell = d_levels.lev[select_lev_y].n[select_lev_x];
           
            Levels[cell].gameObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        }
    }
    void scale_icon()
    {

        int cell = d_levels.lev[select_lev_y].n[select_lev_x];
        Levels[cell].gameObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        Levels[cell].SendMessage("Shake");
    }
  
    void Update()
    {
        // Requests the next page two pages before the end of what is loaded: with count 24, 24/6-2
        // is 2, so reaching page 2 asks for the levels from 24 on, as long as AllLevels is above
        // 24 and count is still below it.
        if ((ScrollSnapRect._currentPage == count / 6 - 2) & (AllLevels > 24) & (count < AllLevels) & !LOAD & (GB.LevelMenu == "community"))
        {
            LOAD = true;
            // The current page is saved as the starting page before the next batch is requested.
            ScrollSnapRect.startingPage = ScrollSnapRect._currentPage;
            level_sdv++;
            StartCoroutine(get_lev_data(level_sdv));
        }
    }

}
