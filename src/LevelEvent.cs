/*
 * Holds a Level whose UnLock flag OnClick tests.
 */
using UnityEngine;

public class LevelEvent : MonoBehaviour
{
    public Level level;

    public void OnClick()
    {
        if (level.UnLock)
        {

        }
    }
}
