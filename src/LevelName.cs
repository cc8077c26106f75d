/*
 * Holds inspector values for level selection and a hidden list l, which a context-menu command
 * fills with the names of the extensionless files in the persistent levels folder.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using UnityEngine.UI;
using System;

[ExecuteInEditMode]
public class LevelName : MonoBehaviour
{
    public int SelectPlayers;
    public string TestLevel;
    [HideInInspector]
    public List<string> l = new List<string>();
    [HideInInspector]
    public int indx=0;
	[ContextMenu("Обновить уровни")]
    private void GetLevels()
    {
        // l is cleared first so repeated runs do not add duplicates; names with a dot, such as
        // .jpg screenshots, are skipped.
        l.Clear(); // список уровней 
        // список файлов 
        string[] files = Directory.GetFiles(Application.persistentDataPath + "/levels");
        foreach (string s in files)
        {
            // формируем имя файла
            string fileN = Path.GetFileName(s);
            print(fileN);
            // если имя файла без скриншота
            if (!fileN.Contains("."))
            {
                // читаем файл
                string fileName2 = Path.GetFileName(s);
                // записываем в список
                l.Add(fileName2);
            }
        }
    }
    void Update () {
	}
}
