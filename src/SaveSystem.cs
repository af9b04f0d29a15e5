using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Holds every saved value as a flat list of key/value pairs and writes the whole list to
/// SaveControllerSingleton.SaveFilePath.
/// </summary>
[CreateAssetMenu(fileName = "SaveSystem", menuName = "SaveSystem", order = 1)]
public class SaveSystem : ScriptableObject
{
    [Serializable]
    public class SaveData
    {
        public string key = string.Empty;
        public float value;

        public SaveData(string saveDataKey, float saveDataValue)
        {
            key = saveDataKey;
            value = saveDataValue;
        }
    }

    // only allows the save data types to be read from the save file
    sealed class SaveDataBinder : SerializationBinder
    {
        /// <summary>
        /// Any other type name throws, which loadDataFromFile catches, leaving the list empty.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(SaveData).FullName)
            {
                return typeof(SaveData);
            }
            if (typeName == typeof(SaveData[]).FullName)
            {
                return typeof(SaveData[]);
            }
            // A generic type name carries the element's assembly after a comma, so only the part
            // up to the element type is compared.
            if (typeName.StartsWith("System.Collections.Generic.List`1[[" + typeof(SaveData).FullName + ","))
            {
                return typeof(List<SaveData>);
            }
            throw new SerializationException("unexpected type in save file: " + typeName);
        }
    }

    // list of all saved data
    [SerializeField]
    List<SaveData> saveData = new List<SaveData>();

    // all keys to use in savesystem
    string progressPointsKey = "Points";
    // test mode will disable saving data
    public bool readOnly;
    // set when an existing save file could not be read, so it is not overwritten
    bool loadFailed;

    // save udpated world and levelId unlocking
    public void saveLevelProgress(int worldId, int levelId, int value, bool testing = false)
    {
        // Read-only mode skips both the in-memory change and the file write.
        if (readOnly)
        {
            return;
        }

        // The points entry is created on the first progress save so addOneProgressPoint has an
        // entry to increment.
        if (!doesKeyExists(progressPointsKey))
        {
            saveData.Add(new SaveData(progressPointsKey, 0));
        }
        // Keys are "world-level", e.g. world 2 level 5 gives "2-5".
        string currentId = createLevelProgressionKey(worldId, levelId);
        // check if value was saved
        foreach (var data in saveData)
        {
            // Only an identical key and value counts as already saved; a new value for the same
            // key is added as another entry, so one level can hold several.
            if (data.key == currentId && data.value == value)
            {
                // donr save the same value
                return;
            }
        }

        // save value
        saveData.Add(new SaveData(currentId, value));
        // do not reward for ingame menu
        if (value != (int)ObjectivesCount.LEVELS_UNLOCKED_SP && value != (int)ObjectivesCount.LEVELS_UNLOCKED_MP)
        {
            // Values 0 and 4 add no point; any other new entry adds one.
            addOneProgressPoint();
        }

        // testing keeps the change in memory only.
        if (!testing)
        {
            saveDataIntoFile();
        }
    }

    public void saveBestLevelTime(int worldId, int levelId, float value, bool testing = false)
    {
        if (readOnly)
        {
            return;
        }

        // Time entries use the level key with a "t" suffix, e.g. "2-5t".
        string keyToFind = createLevelProgressionKey(worldId, levelId, true);

        foreach (var save in saveData)
        {
            if (save.key == keyToFind)
            {
                // Only a strictly lower time replaces the stored one; equal or slower times leave
                // it as it is.
                if (save.value > value)
                {
                    int index = saveData.FindIndex(i => i.key == save.key);
                    saveData[index].value = value;
                    if (!testing)
                    {
                        saveDataIntoFile();
                    }
                }
                return;
            }
        }

        // First recorded time for this level.
        saveData.Add(new SaveData(keyToFind, value));
        if (!testing)
        {
            saveDataIntoFile();
        }
    }

    public void loadData(bool testingMode)
    {
        //load data from file
        if (testingMode)
        {
            // testingMode keeps whatever is already in memory instead of reading the file.
            return;
        }

        loadDataFromFile();
    }

    public float getBestTime(int world, int levelId)
    {
        string save = createLevelProgressionKey(world, levelId, true);

        foreach (var item in saveData)
        {
            if (item.key == save)
            {
                return item.value;
            }
        }

        // 0 means no time has been recorded.
        return 0;
    }

    /// <summary>
    /// True only when this level has an entry with exactly this value.
    /// </summary>
    public bool checkSavedData(int worldId, int levelId, int value = (int)ObjectivesCount.LEVELS_UNLOCKED_SP)
    {
        string currentId = createLevelProgressionKey(worldId, levelId);
        // check if value was saved
        foreach (var data in saveData)
        {
            if (data.key == currentId && data.value == value)
            {
                // return true if save data was found
                return true;
            }
        }
        // return fase if data was not found
        return false;
    }

    // check worlds
    public bool checkSavedData(int worldId)
    {
        // check if value was saved
        foreach (var data in saveData)
        {
            // Matches on the key's first character, so both progress and time entries of the world
            // match; the points key starts with a letter and never matches.
            if (data.key[0].ToString() == worldId.ToString())
            {
                // return true if save data was found
                return true;
            }
        }
        // return fase if data was not found
        return false;
    }

    public bool checkWorldSavedDataforValue(int worldId, int value = (int)ObjectivesCount.LEVELS_UNLOCKED_SP)
    {
        // check if value was saved
        foreach (var data in saveData)
        {
            if (data.key[0].ToString() == worldId.ToString() && data.value == value)
            {
                // return true if save data was found
                return true;
            }
        }
        // return fase if data was not found
        return false;
    }

    /// <summary>
    /// Highest world whose entry has the value objectiveId, or 0 if none; a key not starting with a
    /// digit parses as 0 and never raises the result.
    /// </summary>
    public int getLatestWorld(int objectiveId = (int)ObjectivesCount.LEVELS_UNLOCKED_SP)
    {
        int latestWorld = 0;
        int worldToCheck = 0;
        // check if value was saved
        foreach (var data in saveData)
        {
            int.TryParse(data.key[0].ToString(), out worldToCheck);
            if (worldToCheck > latestWorld && data.value == objectiveId)
            {
                latestWorld = worldToCheck;
            }
        }
        return latestWorld;
    }

    /// <summary>
    /// Reads the world from character 0 and the level from character 2, e.g. "2-5" gives world 2,
    /// level 5, so it assumes single-digit ids. Returns 0 when nothing matches.
    /// </summary>
    public int getLatestLevelId(int worldId, int mode = (int)ObjectivesCount.LEVELS_UNLOCKED_SP)
    {
        int latestLevelId = 0;

        foreach (var data in saveData)
        {
            int keyWorldId = 0;
            int keyLevelId = 0;
            int.TryParse(data.key[0].ToString(), out keyWorldId);
            int.TryParse(data.key[2].ToString(), out keyLevelId);

            if (keyWorldId == worldId && keyLevelId > latestLevelId && data.value == mode)
            {
                latestLevelId = keyLevelId;
            }
        }

        return latestLevelId;
    }

    public int getPoints()
    {
        // get points data
        foreach (var data in saveData)
        {
            if (data.key == progressPointsKey)
            {
                // Points are stored as a float and truncated to int.
                return (int)data.value;
            }
        }
        // return 0 if points value was not found
        return 0;
    }

    public void clearData()
    {
        saveData.Clear();
    }

    /// <summary>
    /// Clears memory and removes the file; failures are only logged.
    /// </summary>
    public void deleteSaveFile()
    {
        saveData.Clear();

        try
        {
            saveData.Clear();

            if (File.Exists(SaveControllerSingleton.SaveFilePath))
            {
                File.Delete(SaveControllerSingleton.SaveFilePath);
            }
            loadFailed = false;

        }
        catch (Exception e)
        {
            Debug.LogError("error while loading game:" + e);
        }
    }

    string createLevelProgressionKey(int worldId, int levelId, bool timetrial = false)
    {
        // return save entry key based on level's world and levelId
        if (!timetrial)
        {
            return worldId.ToString() + "-" + levelId;
        }
        else
        {
            return worldId.ToString() + "-" + levelId + "t";
        }

    }

    bool doesKeyExists(string keyToCheck)
    {
        foreach (var data in saveData)
        {
            if (data.key == keyToCheck)
            {
                return true;
            }
        }
        return false;
    }

    void addOneProgressPoint()
    {
        foreach (var data in saveData)
        {
            if (data.key == progressPointsKey)
            {
                data.value += 1;
                return;
            }
        }
    }

    // functions to save and load data from file
    void loadDataFromFile()
    {
        try
        {
            saveData.Clear();
            loadFailed = false;
            if (File.Exists(SaveControllerSingleton.SaveFilePath))
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Binder = new SaveDataBinder();
                using (FileStream savefile = File.Open(SaveControllerSingleton.SaveFilePath, FileMode.Open))
                {
                    // The binder limits what the file may contain; on any failure the list stays
                    // cleared and the file is closed.
                    saveData = (List<SaveData>)bf.Deserialize(savefile);
                }
            }
        }
        catch (Exception e)
        {
            // Saves keep off the unread file until a load succeeds, so its progress is not lost.
            loadFailed = true;
            Debug.LogError("error while loading game:" + e);
        }
    }

    void saveDataIntoFile()
    {
        if (loadFailed)
        {
            return;
        }
        try
        {
            BinaryFormatter bf = new BinaryFormatter();
            // File.Create overwrites the previous file with the whole list each time.
            FileStream savefile = File.Create(SaveControllerSingleton.SaveFilePath);
            bf.Serialize(savefile, saveData);
            savefile.Close();
        }
        catch (Exception e)
        {
            Debug.LogError("error while saving game:" + e);
        }
    }
}
