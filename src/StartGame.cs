/*
 * Prepares the device on launch. Awake fixes the frame rate and stops the screen from sleeping.
 * Start then sets up ads if needed, creates the levels and best folders, and reads the settings
 * file. The settings are loaded into the static SettingsJSON, copied into GB and applied through
 * messages to this object's other components. The r field then drives one-time upgrades of stored
 * data, and SaveSetting writes GB values back.
 */
using System;
using System.IO;
using UnityEngine;
using AppodealAds.Unity.Api;

public class StartGame : MonoBehaviour
{

    public static SettingsClass SettingsJSON = new SettingsClass();
   
    
    // Use this for initialization
	void Awake () 
	{
		Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	
    void InitBanner ()
    {
        // Initialize AppodealAds.
        string appKey = "YOUR_APPODEAL_APP_KEY";
        Appodeal.initialize(appKey, 135);

        // The flag is static, so ads are set up once per run even if this scene loads again.
        GBgame.StartAds = true;
        print("init ads");
    }
    void Start ()
    {

        if (!GBgame.StartAds & Application.productName == "Draw Rider 2")
        {
            InitBanner();
        }
        if (!Directory.Exists(Application.persistentDataPath + "/levels"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/levels");
        }
        if (!Directory.Exists(Application.persistentDataPath + "/best"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/best");
        }


        // On first launch, default settings are written and the bundled track17 level and its JPEG
        // preview are copied into the levels folder.
        if (!File.Exists(Application.persistentDataPath + "/settings"))
        {
            string json_sett = JsonUtility.ToJson(SettingsJSON);
            File.WriteAllText(Application.persistentDataPath + "/settings", json_sett);
            byte[] track_data = Resources.Load<TextAsset>("track17").bytes;
            File.WriteAllBytes(Application.persistentDataPath + "/levels/track17", track_data);
            Texture2D photo_track = Resources.Load<Texture2D>("track17");
            File.WriteAllBytes(Application.persistentDataPath + "/levels/track17.jpg", photo_track.EncodeToJPG());

        }

        //******************************************************************************************
        //JSON SETTINGS
        if (File.Exists(Application.persistentDataPath + "/settings"))
        {
            string settJSON = File.ReadAllText(Application.persistentDataPath + "/settings");
            JsonUtility.FromJsonOverwrite(settJSON, SettingsJSON);
            GB.Login = SettingsJSON.login;
            GB.password = SettingsJSON.password;
            GB.CameraZoom = SettingsJSON.camera;
            GB.sound_off = SettingsJSON.sound_off;
            GB.music_off = SettingsJSON.music_off;
            GB.blood_off = SettingsJSON.blood_off;
            GB.res = SettingsJSON.res;
            GB.res_w = Screen.currentResolution.width;
            GB.res_h = Screen.currentResolution.height;
            // These messages reach components on this GameObject; with the default option, a
            // message that finds no receiver is reported as an error.
            SendMessage("LoadBloodB");
            SendMessage("LoadSoundsB");
            SendMessage("LoadMusicB");
            if (!string.IsNullOrEmpty(GB.Login))
            {
                SendMessage("LoginStart");
            }

            // Upgrade from 0 to 1: settings saved before r existed read as 0, so track17 is copied
            // again and the new value is saved. Because r is then 1, the next block also runs in
            // the same Start.
            if (SettingsJSON.r == 0)
            {
                SettingsJSON.r = 1;
                string json_sett = JsonUtility.ToJson(SettingsJSON);
                File.WriteAllText(Application.persistentDataPath + "/settings", json_sett);
                byte[] track_data = Resources.Load<TextAsset>("track17").bytes;
                File.WriteAllBytes(Application.persistentDataPath + "/levels/track17", track_data);
                Texture2D photo_track = Resources.Load<Texture2D>("track17");
                File.WriteAllBytes(Application.persistentDataPath + "/levels/track17.jpg", photo_track.EncodeToJPG());
            }

            // Upgrade from 1 to 2: level files with no extension, which excludes the .jpg
            // previews, are rewritten LZMA-compressed if they still read as text containing
            // "cam_pos". The new r is only in memory here and reaches disk on the next write of
            // the settings.
            if (SettingsJSON.r == 1)
            {
                SettingsJSON.r = 2;
                string[] Levels = Directory.GetFiles(Application.persistentDataPath + "/levels");
                foreach (var lev in Levels)
                {
                    var end_lev = Path.GetFileName(lev);
                    if (!end_lev.Contains("."))
                    {
                        string read_lev = File.ReadAllText(Application.persistentDataPath + "/levels/" + Path.GetFileName(lev));
                        if (read_lev.Contains("cam_pos"))
                        {
                            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(read_lev);
                            byte[] bytes_jz = LZMAtools.CompressByteArrayToLZMAByteArray(bytes);
                            File.WriteAllBytes(Application.persistentDataPath + "/levels/" + Path.GetFileName(lev), bytes_jz);
                        }
                    }
                }
            }
        }
    }

	/// <summary>
	/// Copies GB values into SettingsJSON and writes them, but only when the settings file already
	/// exists; camera and r keep their loaded values.
	/// </summary>
	void SaveSetting()
    {
        if (File.Exists(Application.persistentDataPath + "/settings"))
        {
            SettingsJSON.login = GB.Login;
            SettingsJSON.password = GB.password;
            SettingsJSON.sound_off = GB.sound_off;
            SettingsJSON.music_off = GB.music_off;
            SettingsJSON.blood_off = GB.blood_off;
            SettingsJSON.res = GB.res;
            string json_sett = JsonUtility.ToJson(SettingsJSON);
            File.WriteAllText(Application.persistentDataPath + "/settings", json_sett);

        }
    }
	// Update is called once per frame
	void Update () {
		
	}
}
