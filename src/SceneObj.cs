/*
 * Publishes this object's position in a static field during Awake.
 */
using UnityEngine;

public class SceneObj : MonoBehaviour
{
    public static Vector2 sceneObjPos;
    private void Awake()
    {
        sceneObjPos = gameObject.transform.position;

    }
}
