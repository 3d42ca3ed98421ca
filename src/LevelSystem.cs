/*
 * Keeps level unlock state in Levels.xml under the persistent data path. On first run, LoadLevels
 * writes that file from the Levels text asset in Resources, then parses every /Levels/Level
 * element into a Level. Both setters load the file, set the unlock attribute on the matching
 * elements, and save it back. The setters call Load without checking that the file exists, so
 * LoadLevels must have run before them.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using DG.Tweening;
using System.IO;

public static class LevelSystem
{
    public static List<Level> LoadLevels()
    {
        XmlDocument doc = new XmlDocument();
        // A null resolver stops the parser from fetching external DTDs or entities.
        doc.XmlResolver = null;
        string localPath = Application.persistentDataPath + "/Levels.xml";
        //File.Exists()用于判断文件存不存在，需要引入using System.IO;空间
        if (!File.Exists(localPath))
        {
            doc.LoadXml(((TextAsset)Resources.Load("Levels")).text);
            // The file does not exist on this path, so AppendAllText creates it with the seeded
            // XML.
            File.AppendAllText(localPath, doc.InnerXml);
        }
        else
            doc.Load(localPath);

        XmlNodeList nodeList = doc.DocumentElement.SelectNodes("/Levels/Level");

        List<Level> levels = new List<Level>();
        foreach (XmlElement item in nodeList)
        {
            Level level = new Level();
            level.ID = item.GetAttribute("id");
            level.Name = item.GetAttribute("name");
            // Only the exact value "1" unlocks a level. Any other value, or a missing attribute,
            // leaves it locked.
            if (item.GetAttribute("unlock")=="1")
            {
                level.UnLock = true;
            }
            else
            {
                level.UnLock = false;
            }
            levels.Add(level);
        }

        return levels;
    }

    public static void SetLevels1(int id,bool unlock)
    {
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        string localPath = Application.persistentDataPath + "/Levels.xml";
        doc.Load(localPath);

        XmlNodeList nodeList = doc.DocumentElement.SelectNodes("/Levels/Level");

        foreach (XmlElement item in nodeList)
        {
            // int.Parse throws if an element's id is not an integer. Every element with a matching
            // id is updated, not only the first.
            if (int.Parse(item.GetAttribute("id")) == id)
            {
                if (unlock)
                {
                    item.SetAttribute("unlock", "1");
                }
                else
                {
                    item.SetAttribute("unlock", "0");
                }
            }
        }
        // The file is saved even when no element matched.
        doc.Save(localPath);
    }

    public static void SetLevels(string name, bool unlock)
    {
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        string localPath = Application.persistentDataPath + "/Levels.xml";
        doc.Load(localPath);

        XmlNodeList nodeList = doc.DocumentElement.SelectNodes("/Levels/Level");

        foreach (XmlElement item in nodeList)
        {
            // Names are compared exactly, so "level 1" as Main passes it would not match "Level
            // 1".
            if (item.GetAttribute("name")== name)
            {
                if (unlock)
                {
                    item.SetAttribute("unlock", "1");
                }
                else
                {
                    item.SetAttribute("unlock", "0");
                }
            }
        }
        doc.Save(localPath);
    }
}
