/*
 * Builds the level-select screen. Awake renames the buttons under Level to "Level 1", "Level 2"
 * and so on, and labels them. Start then loads the levels into the static m_levels, unlocks level
 * 1 in the file, reloads the levels, and gives each button the locked or unlocked sprite.
 * GameButton compares that sprite to decide whether a click loads a scene, and GameMenuManager
 * reads m_levels.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Main : MonoBehaviour
{
    public static List<Level> m_levels;

    private void Awake()
    {
        int i = 1;
        // This runs in Awake so the new names exist before Start looks the buttons up as "Level "
        // + j.
        foreach (Transform item in GameObject.Find("Canvas/LevelUI/SeleLevUI/Level").transform)
        {
            item.name = "Level " + i;
            item.GetChild(0).GetComponent<Text>().text = "关卡 " + i;
            i++;
        }

    }

    void Start()
    {
        m_levels = LevelSystem.LoadLevels();
        // Level 1 is unlocked in the file and the levels read again, so its button shows unlocked
        // from the first load.
        LevelSystem.SetLevels("level 1", true);
        m_levels = LevelSystem.LoadLevels();
        int j = 1;
        foreach (var item in m_levels)
        {
            // Only IDs up to 51 are bound, each to the next button in list order. Buttons beyond
            // that count keep the sprite they already had.
            if (int.Parse(item.ID) <= 51)
            {
                GameObject go = GameObject.Find("Canvas/LevelUI/SeleLevUI/Level/Level " + j);
                DataBind(go, item);
                j++;
            }

        }
    }


    //设置关卡的锁开启状态
    void DataBind(GameObject go, Level level)
    {
        // GameButton compares against the same Nolocked prefab sprite, so both places must load
        // the same resource name.
        GameObject lockIcon;

        if (level.UnLock)
        {
            lockIcon = Resources.Load("Nolocked") as GameObject;
            go.GetComponent<Image>().sprite = lockIcon.GetComponent<SpriteRenderer>().sprite;
        }
        else
        {
            lockIcon = Resources.Load("Locked") as GameObject;
            go.GetComponent<Image>().sprite = lockIcon.GetComponent<SpriteRenderer>().sprite;
        }

    }

}
