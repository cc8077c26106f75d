// Menu scene helper, level lists: the story strip (Levels with its ScrollRect and the Content that carries
// SnapScrolling), the community/editor grid (ScrollSnapRect content holding Levels) and the missions
// panel that SelectMenu.SelStoryLevel and Game_start.missionLoad fill.
using UnityEngine;
using UnityEngine.UI;

public static partial class MenuScene
{
    static partial void AddLists(Menu menu)
    {
        SelectLevel l = menu.Levels;
        SelectMenu s = menu.Select;
        GameObject Add(string key, string name, GameObject parent, params System.Type[] types)
        {
            GameObject go = TestScene.Child(parent, name, types);
            menu.Parts[key] = go;
            return go;
        }

        // Story and challenge: RemoveLevels keeps the objects named Levels and Content.
        s.SelectStory = Add("SelectStory", "SelectStory", s.MainMenu);
        l.LevsStory = Add("LevsStory", "Levels", s.SelectStory, typeof(RectTransform), typeof(ScrollRect));
        l.ContentStory = Add("ContentStory", "Content", l.LevsStory, typeof(RectTransform));
        var snap = l.ContentStory.AddComponent<SnapScrolling>();
        snap.panPrefab = Resources.Load<GameObject>("Sprites/LevelStory");
        snap.scrollRect = l.LevsStory.GetComponent<ScrollRect>();
        snap.UIManager = menu.UI;
        snap.panOffset = 100;
        snap.snapSpeed = 10;
        snap.scaleOffset = 1;
        snap.scaleSpeed = 10;
        snap.scrollinertia = 400;

        // Community and editor: a grid of 3 a row, 24 a strip, in the paged scroll view.
        l.content = Add("Content", "Content", s.MainMenu, typeof(RectTransform), typeof(ScrollSnapRect));
        l.levs = Add("Levels", "Levels", l.content, typeof(RectTransform));
        l.EditorNumberLevel = 24;
        l.EditorNumberRow = 3;
        l.StoryNumberLevel = 24;
        l.StoryNumberRow = 3;
        l.PosStart = new Vector2(-400, 150);
        l.WeightHeight = new Vector2(200, 150);

        // The missions panel.
        GameObject panel = Add("Mission", "Mission", s.MainMenu);
        s.StoryLevelName = Add("StoryLevelName", "LevelName", panel, typeof(Text)).GetComponent<Text>();
        s.StoryLevelImage = Add("StoryLevelImage", "LevelImage", panel, typeof(Image)).GetComponent<Image>();
        s.StoryLevelBest = menu.Game.BestText = Add("Best", "Best", panel, typeof(Text)).GetComponent<Text>();
        menu.Game.parMission = Add("Missions", "Missions", panel, typeof(RectTransform)).transform;
    }
}
