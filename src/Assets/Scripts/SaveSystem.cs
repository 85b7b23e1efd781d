/*
 * Saves and loads one JSON file, Data.dat, under the persistent data path. Saving builds a Data
 * from the given object and overwrites the file. Loading returns null if the file is missing or
 * reading it throws ArgumentException.
 */
using UnityEngine;
using System.IO;

public static class SaveSystem
{
    public static void SaveData(GameObject gameManager)
    {
        string path = Application.persistentDataPath + "/Data.dat";

        Data data = new Data(gameManager);

        File.WriteAllText(path, JsonUtility.ToJson(data));
    }


    public static Data LoadData()
    {
        string path = Application.persistentDataPath + "/Data.dat";

        if (File.Exists(path))
        {
            try
            {
                return JsonUtility.FromJson<Data>(File.ReadAllText(path));
            }
            catch (System.ArgumentException)
            {
                return null;
            }
        }
        else
        {
            return null;
        }
    }
}
