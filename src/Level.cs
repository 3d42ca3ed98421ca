/*
 * Holds one level's data as read from Levels.xml by LevelSystem.
 */
using UnityEngine;
using UnityEngine.UI;
public class Level
{
    public string ID;
    public string Name;
    public bool UnLock;
}
