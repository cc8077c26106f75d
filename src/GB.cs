/*
 * Keeps global editor and game state in the static class GB, and defines plain
 * [System.Serializable] data classes that describe a level for saving. SaveClass is the root
 * record: it holds the camera settings, lists of objects, lights, texts, switches and missions,
 * and scalar level settings. Each switch_prop nests its own lists of trigger records (objects,
 * camera, mission, checkpoint, weather), so one switch carries all of its actions. Nothing here
 * runs logic; other code reads and assigns these fields directly.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every field is static, so all callers share one copy, and values last until reassigned rather
/// than being reset per level or scene.
/// </summary>
static internal class GB {
public static RageSpline Rage;
/// <summary>
/// Created when the class is first used, so this starts empty rather than null; the same holds for
/// vert and selectedControlPoints.
/// </summary>
public static List<GameObject> pointMarker = new List<GameObject>();
public static List<Vector2> vert = new List<Vector2>();
public static int Order;
public static int OrderSpecial;
public static int TriggerNumber;
public static string LevelName;
public static string Perehod;
public static float Grid;
public static bool Grid_on = false;
public static float Depth = 0;
public static bool Restart;
public static int PLAYER = 0;
public static Vector3 savCheckpoint;
public static float sav_timer = 0;
public static Vector3 savCam;	
public static GameObject copy;
public static int Gaz;
public static string keyboard_tip;
public static string LevelMenu;
public static string Login;
public static string LevUser;
public static string password;
public static string LevelData;
public static byte[] LoadLevel;
public static int ads = 0;
public static bool dead = false;
public static bool CameraFollowOff = false;
public static float Light = 1f;
public static bool b_col_on;
public static int sound_off = 0;
public static int music_off = 0;
public static int blood_off = 0;
public static int res = 0;
public static int res_w = 0;
public static int res_h = 0;
public static bool pause_start = false;
public static float mission_time = 0;
public static float best_time = 0;
public static int speed_time = 0;
public static int index_m = 0;
public static List<int> selectedControlPoints = new List<int>();
/// <summary>
/// The tool name starts as "select"; other code compares against this string.
/// </summary>
public static string tool = "select";
/// <summary>
/// The starting zoom is negative (-20), so code that uses it must expect a value below zero.
/// </summary>
public static float CameraZoom = -20f;

 }
 
 [System.Serializable]
public class lights_prop
{
    public Vector3 p;
    public float r;
    public Vector4 c;
    public int w;
    public int h;
    public int t;
    public float i;
    public int z;
    public int n;
    public int gr;
	
   
}

 [System.Serializable]
public class text_prop
{
	public Vector3 p;
	public float r;
	public Vector4 c;
    public string t;
    public int z;
    public int n;
	public int l;
    public int i;
    public int a;
    public int s;
    public int gr;
	

   
}

 [System.Serializable]
public class objects_trigger
{
    public int m;
    public int r;
	public int x;
	public int y;
	public int d;
	public int h;
    public int o;
	
}
 [System.Serializable]
public class camera_trigger
{
    public Vector3 v;
    public int f;
	public int h;
    public int g;

	
}
[System.Serializable]
public class weather_trigger
{
    public float t;
    public int s;
    public int h;
    public int r;
    public int l;
    public int i;
	
}
[System.Serializable]
public class mission_trigger
{
    public int n;
	
}
[System.Serializable]
public class checkpoint_trigger
{
    public int n;
	
}
[System.Serializable]
public class switch_prop
{
    public Vector3 p;
    public float r;
	public Vector4 c;
	public int o1;
	public int o2;
    public int z;
    public int i;
    public int a;
    public int n;
    public int gr;
    /// <summary>
    /// All five trigger lists are created inline, so a new switch starts with empty lists, not null
    /// ones.
    /// </summary>
    public List<objects_trigger> o = new List<objects_trigger>();
    public List<camera_trigger> m = new List<camera_trigger>();
    public List<mission_trigger> mi = new List<mission_trigger>();
    public List<checkpoint_trigger> ch = new List<checkpoint_trigger>();
    public List<weather_trigger> w = new List<weather_trigger>();

}

 /// <summary>
 /// Has no fields, so a serialized instance carries no data.
 /// </summary>
 [System.Serializable]
public class m_prop
{
	
}
[System.Serializable]
public class groupClass
{
/// <summary>
/// Starts as an empty list of ints.
/// </summary>
public List<int> g = new List<int>();
}


[System.Serializable]
public class SaveClass
{
	public Vector3 cam_pos;
	public float cam_scal;
	public List<objects_prop> obj = new List<objects_prop>();
	public List<lights_prop> lig = new List<lights_prop>();
	public List<text_prop> tex = new List<text_prop>();
    public List<switch_prop> sw = new List<switch_prop>();
	public Vector2 player;
    public Vector2 fin;
    public Vector4 col;
    public Vector3 b_col;
    /// <summary>
    /// This flag is separate from GB.b_col_on; nothing here copies one into the other.
    /// </summary>
    public bool b_col_on = false;
    public float grid;
    public string light;
    public List<mission> m = new List<mission>();
}
