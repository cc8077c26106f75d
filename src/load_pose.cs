/*
 * Saves and restores the local position, scale and rotation of every Bone2D under this object as
 * JSON, with SavePos as the serialized container. Saving writes to a Resources folder under
 * Application.dataPath, and loading reads the asset named NamePos through Resources.Load; Start
 * applies the stored pose.
 */
using System.IO;
using UnityEngine;
using Anima2D;

[System.Serializable]
public class SavePos{
   public Vector3[] pos; // позиции костей
   public Vector3[] sc; // масштабы
   public Quaternion[] rot; // повороты
}

public class load_pose : MonoBehaviour
{
    public string NamePos;
    SavePos SaveJSONpos = new SavePos();

    [ContextMenu("Сохранить позу")]
    private void SavePos()
    {
        // очищаем классы
        SaveJSONpos.pos = null; // позиции
        SaveJSONpos.sc = null; // масштабы
        SaveJSONpos.rot = null; // повороты
        // заносим в классы данные о костях

        Bone2D[] b = GetComponentsInChildren<Bone2D>(true);
        SaveJSONpos.pos = new Vector3[b.Length];
        SaveJSONpos.sc = new Vector3[b.Length];
        SaveJSONpos.rot = new Quaternion[b.Length];

        for (int i = 0; i < b.Length; i++)
        {
            SaveJSONpos.pos[i] = b[i].gameObject.transform.localPosition;
            SaveJSONpos.sc[i] = b[i].gameObject.transform.localScale;
            SaveJSONpos.rot[i] = b[i].gameObject.transform.localRotation;
            print(b[i].gameObject.name +"  save    "+ b[i].gameObject.transform.localPosition);
        }

        string json = JsonUtility.ToJson(SaveJSONpos);
        print("json" + json);
        File.WriteAllText(Application.dataPath + "/Resources/" + NamePos + ".json", json); // сохраняем данные в файл
    }
    [ContextMenu("Загрузить позу")]
    private void LoadPos()
    {
        // Resources.Load takes the name without the .json extension and returns null when no such
        // asset exists, in which case the next line throws.
        TextAsset loadJSONpos = Resources.Load<TextAsset>(NamePos); // читаем файл
        string json = loadJSONpos.text; // читаем файл из памяти
        JsonUtility.FromJsonOverwrite(json, SaveJSONpos); // заносим данные из файла в класс

        Bone2D[] b = GetComponentsInChildren<Bone2D>(true);
        // Matching is by index only; if there are more bones than saved entries, indexing the
        // arrays throws IndexOutOfRangeException.
        for (int i = 0; i < b.Length; i++)
        {
            b[i].gameObject.transform.localPosition = SaveJSONpos.pos[i];
            b[i].gameObject.transform.localScale = SaveJSONpos.sc[i];
            b[i].gameObject.transform.localRotation = SaveJSONpos.rot[i]; 
        }
    }

    // Use this for initialization
    void Start()
    {
        LoadPos();
    }
}
