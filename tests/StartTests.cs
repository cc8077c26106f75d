// The launch and the first run and settings, through StartScene and StartGame on the player loop.
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void LaunchLoadsTheMenu()
    {
        using var scene = new TestScene();
        string loaded = null;
        // The handler records the name of whatever scene loads during the frame.
        SceneManager.sceneLoaded += (s, mode) => loaded = s.name;
        new GameObject("Launch").AddComponent<StartScene>();
        // A single frame is enough for the menu to load and for Launch to be destroyed.
        PlayerLoop.Frame();
        Assert.Equal("menu", loaded);
        // GameObject.Find does not return destroyed objects, so null means Launch was removed.
        Assert.Null(GameObject.Find("Launch"));
    }

    [Fact]
    public void FirstRunMakesFoldersSettingsAndCompressedTrack17()
    {
        using var scene = new TestScene();
        new GameObject("UI").AddComponent<StartGame>();
        // The data folder is empty, so this frame is a first run.
        PlayerLoop.Frame();

        Assert.True(Directory.Exists(scene.Data + "/best"));
        var settings = JsonUtility.ToJson(StartGame.SettingsJSON);
        // The settings in memory hold r = 2, while the file written to disk holds r = 1.
        Assert.Contains("\"r\":2", settings);
        Assert.Contains("\"r\":1", File.ReadAllText(scene.Data + "/settings"));
        byte[] level = File.ReadAllBytes(scene.Data + "/levels/track17");
        // track17 is stored LZMA-compressed; once decompressed it must equal the bundled text
        // asset.
        string json = Encoding.UTF8.GetString(LZMAtools.DecompressLZMAByteArrayToByteArray(level));
        Assert.Equal(Resources.Load<TextAsset>("track17").text, json);
        byte[] picture = File.ReadAllBytes(scene.Data + "/levels/track17.jpg");
        // FF D8 is the JPEG start-of-image marker.
        Assert.Equal(new byte[] { 0xFF, 0xD8 }, picture[..2]);
        // TestScene clears productName, so no ad call may be made.
        Assert.Empty(AppodealAds.Unity.Api.Appodeal.calls);
    }

    [Fact]
    public void AdsAreSetUpOnceForTheProduct()
    {
        using var scene = new TestScene();
        // ProductName reads the expected name from StartGame.Start itself, so the name is not
        // repeated here.
        Application.productName = TestScene.ProductName();
        new GameObject("UI").AddComponent<StartGame>();
        // Two StartGame objects start in the same frame, yet only one initialize call may be
        // recorded.
        new GameObject("UI2").AddComponent<StartGame>();
        PlayerLoop.Frame();
        Assert.Equal(new[] { "initialize:135" }, AppodealAds.Unity.Api.Appodeal.calls);
    }

    [Fact]
    public void LaterRunCompressesTextLevelsOnceAndLoadsStoredSettings()
    {
        using var scene = new TestScene();
        Directory.CreateDirectory(scene.Data + "/levels");
        File.WriteAllText(scene.Data + "/settings", "{\"login\":\"rider\",\"password\":\"pw\",\"camera\":-30,\"sound_off\":1,\"music_off\":1,\"blood_off\":1,\"res\":50,\"r\":1}");
        // old is plain level JSON, notes is text that is not a level, and packed is already
        // compressed.
        File.WriteAllText(scene.Data + "/levels/old", "{\"cam_pos\":{\"x\":0,\"y\":0,\"z\":0}}");
        File.WriteAllText(scene.Data + "/levels/notes", "no level here");
        byte[] packed = LZMAtools.CompressByteArrayToLZMAByteArray(Encoding.UTF8.GetBytes("{\"cam_pos\":{}}"));
        File.WriteAllBytes(scene.Data + "/levels/packed", packed);

        new GameObject("UI").AddComponent<StartGame>();
        PlayerLoop.Frame();

        string old = Encoding.UTF8.GetString(LZMAtools.DecompressLZMAByteArrayToByteArray(File.ReadAllBytes(scene.Data + "/levels/old")));
        Assert.Equal("{\"cam_pos\":{\"x\":0,\"y\":0,\"z\":0}}", old);
        Assert.Equal("no level here", File.ReadAllText(scene.Data + "/levels/notes"));
        // The already compressed file must be left byte for byte.
        Assert.Equal(packed, File.ReadAllBytes(scene.Data + "/levels/packed"));
        // A levels folder already exists, so track17 is not added.
        Assert.False(File.Exists(scene.Data + "/levels/track17"));
        // The stored settings end up in GB's static fields.
        Assert.Equal(("rider", "pw", -30f, 1, 1, 1, 50), (GB.Login, GB.password, GB.CameraZoom, GB.sound_off, GB.music_off, GB.blood_off, GB.res));
    }
}
