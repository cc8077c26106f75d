// Level list jobs: story, challenge, community and editor lists on the menu's UI object as
// MenuScene builds it, with the Resources levels and prefabs, best files on disk and the server stand-in.
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ListsTests
{
    /// <summary>
    /// Writes a best-time file the way the menu reads it: the time and mission progress go into a
    /// SaveBestClass, which is turned into UTF-8 JSON, LZMA-compressed and stored under the scene's
    /// data folder as best/&lt;level&gt;.
    /// </summary>
    static void Best(TestScene scene, string level, float b, params lev_p[] progress)
    {
        var sb = new SaveBestClass { b = b };
        sb.lev_progress.AddRange(progress);
        byte[] json = Encoding.UTF8.GetBytes(JsonUtility.ToJson(sb));
        File.WriteAllBytes(Path.Combine(scene.Data, "best", level), LZMAtools.CompressByteArrayToLZMAByteArray(json));
    }

    /// <summary>
    /// Reverses Best: decompresses best/&lt;level&gt;, overwrites a fresh SaveBestClass from the
    /// JSON and returns only its time, so a missing file throws instead of giving 0.
    /// </summary>
    static float ReadBest(TestScene scene, string level)
    {
        byte[] json = LZMAtools.DecompressLZMAByteArrayToByteArray(File.ReadAllBytes(Path.Combine(scene.Data, "best", level)));
        var sb = new SaveBestClass();
        JsonUtility.FromJsonOverwrite(Encoding.UTF8.GetString(json), sb);
        return sb.b;
    }

    /// <summary>The menu after its first frame, listening for the next scene.</summary>
    static MenuScene.Menu Menu(out System.Func<string> loaded)
    {
        var m = MenuScene.Build();
        PlayerLoop.Frame();
        string scene = null;
        // Subscribes after the first frame but before any click, so only scenes loaded by the
        // test's later taps are recorded.
        SceneManager.sceneLoaded += (s, mode) => scene = s.name;
        // Runs frames until a scene name arrives, giving up after 100 tries; on a timeout it
        // returns null, which the community test relies on.
        loaded = () => { TestScene.RunUntil(() => scene != null, 100); return scene; };
        return m;
    }

    /// <summary>Opens a list and returns its cells once they are built.</summary>
    static Button[] Open(MenuScene.Menu m, string button, string holder, int cells)
    {
        m.Click(button);
        // Only buttons whose names start with "L" count as cells, so other buttons under the same
        // holder are ignored.
        Button[] Cells() => m.Parts[holder].GetComponentsInChildren<Button>().Where(b => b.name.StartsWith("L")).ToArray();
        // Cells appear over several frames, so the test waits for the exact count rather than
        // reading the holder right after the click.
        Assert.True(TestScene.RunUntil(() => Cells().Length == cells, 100));
        return Cells();
    }

    /// <summary>
    /// Joins every Text under the component with "|", e.g. a community cell gives "lev 30|big
    /// rider".
    /// </summary>
    static string Texts(Component c) => string.Join("|", c.GetComponentsInChildren<Text>().Select(t => t.text));

    [Fact]
    public void StoryShowsMissionsOfAnOpenLevelAndWunomolStartsAtOnce()
    {
        using var scene = new TestScene();
        var m = Menu(out var loaded);
        Best(scene, "Wunomol", 30f);
        m.Click("PlayGame");
        Button[] pans = Open(m, "Story", "ContentStory", 2);
        Assert.Equal(new[] { "Wunomol", "Homalie" }, pans.Select(p => p.GetComponentInChildren<Text>().text));
        Assert.Equal("Homalie", pans[1].GetComponentInChildren<RawImage>().texture.name);
        // The test never wrote Homalie's file, so opening the story list must have created one
        // with a time of 0.
        Assert.Equal(0f, ReadBest(scene, "Homalie"));
        Assert.True(pans[0].GetComponentsInChildren<Image>(true)[3].gameObject.activeSelf);

        pans[1].onClick.Invoke();
        Assert.Equal(("mission", "mission", "Homalie"), (SelectMenu.showMenu, m.Anim.lastPlayed, m.Select.StoryLevelName.text));
        Assert.Equal(4, m.Select.StoryLevelImage.sprite.texture.width);
        // With a best of 0 the text shows "00:00.000".
        Assert.Equal("00:00.000", m.Game.BestText.text);
        Best(scene, "Homalie", 83.25f, new lev_p { m = 1, n = 1 });
        pans[1].onClick.Invoke();
        PlayerLoop.Frame();
        // The file rewritten after the first tap is read again on the second tap; after one frame
        // 83.25 s shows as 1 min, 23 s, 250 ms.
        Assert.Equal("01:23:250", m.Game.BestText.text);
        Assert.Equal(new[] { "Finish in 45 seconds|00:45:500", "Pass both gates|1 / 2" },
            m.Game.parMission.Cast<Transform>().Select(Texts));

        // Wunomol has a best time, so tapping it loads the game scene at once instead of opening
        // its missions.
        pans[0].onClick.Invoke();
        Assert.Equal("game", loaded());
        Assert.Equal(("PlayGame", "Wunomol"), (GB.Perehod, GB.LevelName));
        Assert.NotNull(GameObject.Find("Loading"));
    }

    // The first level and one more for each level with a best time stay open; a locked tap does nothing.
    [Theory]
    [InlineData("", "011111")]
    [InlineData("Loraga", "001111")]
    [InlineData("Sawjup", "000111")]
    [InlineData("Loraga Rotania Sawjup Bigst Slabox", "000000")]
    public void ChallengeLocksFollowTheCountOfBestTimes(string done, string locks)
    {
        using var scene = new TestScene();
        var m = Menu(out _);
        // RemoveEmptyEntries makes the empty case write no files, leaving only the first level
        // open.
        foreach (string level in done.Split(' ', System.StringSplitOptions.RemoveEmptyEntries)) Best(scene, level, 20f);
        Button[] pans = Open(m, "Challenge", "ContentStory", 6);
        // Builds one character per pan, '1' where the lock image (second Image, inactive ones
        // included) is shown; e.g. one best time of any level gives "001111".
        Assert.Equal(locks, string.Concat(pans.Select(p => p.GetComponentsInChildren<Image>(true)[1].gameObject.activeSelf ? '1' : '0')));
        pans[5].onClick.Invoke();
        // A locked sixth pan leaves the menu on "challenge"; an open one switches it to "mission".
        Assert.Equal(locks[5] == '1' ? "challenge" : "mission", SelectMenu.showMenu);
    }

    [Fact]
    public void ChallengePlayStartsTheChosenLevel()
    {
        using var scene = new TestScene();
        var m = Menu(out var loaded);
        Button[] pans = Open(m, "Challenge", "ContentStory", 6);
        Assert.Equal("Loraga|Rotania|Sawjup|Bigst|Slabox|Kiballax", string.Join("|", pans.Select(p => p.GetComponentInChildren<Text>().text)));
        pans[0].onClick.Invoke();
        // The first mission line of Loraga gives its par time as both words and a clock.
        Assert.Equal("Finish in 40 seconds|00:40:000", Texts(m.Game.parMission.GetChild(0)));
        m.Click("PlayLevelStory");
        Assert.Equal("game", loaded());
        Assert.Equal(("PlayChallenge", "Loraga"), (GB.Perehod, GB.LevelName));
    }

    [Fact]
    public void CommunityPagesFromTheServerAndATapPlaysTheDownloadedLevel()
    {
        using var scene = new TestScene();
        using var server = new TestServer();
        string dir = Path.Combine(server.Data, "levels");
        byte[] level = File.ReadAllBytes(Path.Combine(Application.dataPath, "Resources", "Levels", "Loraga.bytes"));
        for (int i = 1; i <= 30; i++)
        {
            File.WriteAllBytes(Path.Combine(dir, "lev_" + i), level);
            File.Copy(Path.Combine(Application.dataPath, "Resources", "Levels", "Loraga.jpg"), Path.Combine(dir, "lev_" + i + ".jpg"));
        }
        // Each level's date equals its number, so lev_30 is the newest and is expected first.
        File.WriteAllText(Path.Combine(server.Data, "levels.json"),
            "[" + string.Join(",", Enumerable.Range(1, 30).Select(i => $"{{\"name\":\"lev_{i}\",\"user\":\"big_rider\",\"date\":{i}}}")) + "]");
        var m = Menu(out var loaded);
        m.Click("Community");
        // Without GB.Login the community button shows a popup instead of opening the list.
        Assert.Contains("please login", m.PopupText);

        GB.Login = "me";
        Button[] cells = Open(m, "Community", "Levels", 24);
        // The newest level comes first, and underscores in names and users show as spaces.
        Assert.Equal("lev 30|big rider", Texts(cells[0]));
        PlayerLoop.Frames(10);
        Assert.Equal(4, cells[0].GetComponentInChildren<RawImage>().material.mainTexture.width);
        // Only the first page of 24 names is fetched at first.
        Assert.Equal(24, SelectLevel.LevelName.Count);
        // Moving the snap rect to page 2 makes the list fetch the remaining 6, giving all 30 in
        // newest-first order.
        ScrollSnapRect._currentPage = 2;
        PlayerLoop.Frames(10);
        Assert.Equal(Enumerable.Range(1, 30).Reverse().Select(i => "lev_" + i), SelectLevel.LevelName);

        // With lev_30's file gone on the server, its tap neither loads a scene nor fills
        // GB.LoadLevel.
        File.Delete(Path.Combine(dir, "lev_30"));
        cells[0].onClick.Invoke();
        Assert.Equal((null, null), (loaded(), GB.LoadLevel));
        cells[1].onClick.Invoke();
        Assert.Equal("game", loaded());
        Assert.Equal(("community", "lev_29", "big rider"), (GB.Perehod, GB.LevelName, GB.LevUser));
        // The downloaded bytes are passed on unchanged in GB.LoadLevel.
        Assert.Equal(level, GB.LoadLevel);
    }

    [Fact]
    public void EditorListShowsLevelFilesWithPicturesAndATapOpensTheEditor()
    {
        using var scene = new TestScene();
        var m = Menu(out var loaded);
        m.Levels.EditorNumberRow = 2;
        string dir = Path.Combine(scene.Data, "levels");
        // notes.txt has an extension, like alpha.jpg, and neither gets a cell of its own.
        foreach (string f in new[] { "alpha", "beta", "notes.txt" }) File.WriteAllText(Path.Combine(dir, f), "x");
        File.Copy(Path.Combine(Application.dataPath, "Resources", "Levels", "Loraga.jpg"), Path.Combine(dir, "alpha.jpg"));
        // Cell order is not asserted, so the cells are sorted by their titles before checking.
        Button[] cells = Open(m, "Editor", "Levels", 3).OrderBy(c => c.GetComponentInChildren<Text>().text).ToArray();
        Assert.Equal("alpha beta track17", string.Join(" ", cells.Select(c => c.GetComponentInChildren<Text>().text)));
        Assert.Equal(new[] { -200f, -200f, 0f }, cells.Select(c => c.GetComponent<RectTransform>().anchoredPosition.x).OrderBy(x => x));
        PlayerLoop.Frame();
        Assert.Equal(4, cells[0].GetComponentInChildren<RawImage>().material.mainTexture.width);
        // beta has no picture file, so its RawImage keeps no texture, while alpha's jpg is loaded
        // after one frame.
        Assert.Null(cells[1].GetComponentInChildren<RawImage>().material.mainTexture);

        cells[0].onClick.Invoke();
        Assert.Equal("editor", loaded());
        // Tapping alpha opens the editor scene with GB.Perehod set to "GameEditor".
        Assert.Equal(("GameEditor", "alpha"), (GB.Perehod, GB.LevelName));
    }
}
