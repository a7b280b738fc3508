/*
 * Catalog of replay files, set up in the inspector, each with a name, a time and a bike category.
 * It loads one file at a time from Resources/GhostFiles, unloading the previously returned asset
 * before each load. A file can be chosen by index, by a time window within a category, or at
 * random among the first entries of a category. SaveFile writes each new recording to a numbered
 * text file.
 */
using System.Collections.Generic;
using UnityEngine;

public class GhostBikeFilesList : MonoBehaviour
{

    [SerializeField]
    private List<sGhostFileInfo> _FileNames;

    /// <summary>
    /// Last asset handed out; it is unloaded on the next load, so a caller must not keep using an
    /// older TextAsset.
    /// </summary>
    private Object _lastFile;

    public int GetFileCount()
    {
        return _FileNames.Count;
    }

    public TextAsset GetFile(int id)
    {
        Debug.Log("Ghost file Id " + id + " " + _FileNames[id].Name);
        string fileName = _FileNames[id].Name;
        if (_lastFile != null)
        {
            Resources.UnloadAsset(_lastFile);
        }

        _lastFile = Resources.Load("GhostFiles/" + fileName);
        return (TextAsset)_lastFile;
    }

    public TextAsset GetFile(eBikeCategory cat, float promedio, float besttime, float range)
    {
        string fileName = GetFileName(cat, promedio, besttime, range);
        if (_lastFile != null)
        {
            Resources.UnloadAsset(_lastFile);
        }

        _lastFile = Resources.Load("GhostFiles/" + fileName);
        return (TextAsset)_lastFile;
    }

    /// <summary>
    /// Keeps files of the category whose time lies strictly inside (besttime - range, promedio +
    /// range) and picks one at random. If none match, it retries with range + 2. Example: promedio
    /// 60, besttime 50 and range 2 give (48, 62); the retry uses (46, 64).
    /// </summary>
    private string GetFileName(eBikeCategory cat, float promedio, float besttime, float range)
    {
        string fileName = string.Empty;

        List<string> files = new List<string>();

        foreach (sGhostFileInfo file in _FileNames)
        {
            if(file.Category == cat && file.Time < (promedio + range) && file.Time > (besttime - range) )
            {
                files.Add(file.Name);
            }
        }

        if(files.Count > 0)
        {
            fileName = files[UnityEngine.Random.Range(0, files.Count)];
        }
        else
        {
            fileName = GetFileName(cat, promedio, besttime,range+2);
        }

        return fileName;
    }

    public TextAsset GetFile(eBikeCategory cat, int range)
    {
        string fileName = string.Empty;

        List<string> files = new List<string>();

        foreach (sGhostFileInfo file in _FileNames)
        {
            if (file.Category == cat)
            {
                files.Add(file.Name);
            }
        }

        // Limits the choice to the first range matches in list order. Example: 10 files and range
        // 3 give indices 0 to 2, because the integer Random.Range excludes its upper bound.
        int rangenumber = files.Count;
        if (rangenumber > range)
            rangenumber = range;

        fileName = files[UnityEngine.Random.Range(0, rangenumber)];

        if (_lastFile != null)
        {
            Resources.UnloadAsset(_lastFile);
        }

        _lastFile = Resources.Load("GhostFiles/" + fileName);
        return (TextAsset)_lastFile;
    }

    /// <summary>
    /// Returns the slowest listed time for the category, or 0 if the category has no files.
    /// </summary>
    public float GetWorstTime(eBikeCategory cat)
    {
        float time = 0;
        for (int i=0; i<_FileNames.Count; i++)
        {
            if (_FileNames[i].Category == cat)
            {
                if (_FileNames[i].Time > time)
                {
                    time = _FileNames[i].Time;
                }
            }
        }
        return time;
    }

    public void SaveFile(string saveData)
    {
        Debug.Log("Saving Ghost Bike...");

        // The counter is stored in PlayerPrefs, so the first save writes ghostData0.txt and the
        // next writes ghostData1.txt, across sessions too.
        int ghostNumber = PlayerPrefs.GetInt("ghost_file_number", 0);

        Configuration.Instance.SaveTxtFile(string.Format("ghostData{0}.txt", ghostNumber.ToString()), saveData);

        PlayerPrefs.SetInt("ghost_file_number", ghostNumber + 1);
    }

    [System.Serializable]
    private struct sGhostFileInfo
    {
        public string Name;
        public float Time;
        public eBikeCategory Category;
    }

}
