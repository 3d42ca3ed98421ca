/*
 * Teleports any object that enters this 2D trigger with a Rigidbody2D. On entry the object is
 * stored in a field, and a coroutine removes its body, waits, moves it to the exit point, resets
 * its rotation and waits again. It then adds a new body, and the exit speed depends on the
 * rotations of the two wormholes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class WormholeEntrance : MonoBehaviour
{
    private GameObject comeObj;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Objects without a Rigidbody2D are ignored, so one whose body has already been removed
        // does not start a second teleport.
        if(collision.GetComponent<Rigidbody2D>())
        {
            comeObj = collision.gameObject;
            // StartCoroutine runs the coroutine at once up to its first yield, so comeObj is
            // copied into a local before another entry can overwrite it.
            StartCoroutine("ComingWormhole1");
        }
    }
    IEnumerator ComingWormhole1()
    {
        GameObject launcherObj = comeObj;
        // Read before the Rigidbody2D is destroyed, since the velocity is lost with it; a local, so
        // a body entering during the waits does not change this body's exit speed.
        Vector2 preVelocity = launcherObj.GetComponent<Rigidbody2D>().velocity;
        MyGameManager.instance.PlayComeWormhole(launcherObj);
        Destroy(launcherObj.GetComponent<Rigidbody2D>());
        yield return new WaitForSeconds(0.3f);
        launcherObj.transform.position = GameObject.Find("Wormhole2(Clone)/OutPosition").transform.position;
        MyGameManager.instance.PlayOutWormhole(launcherObj);
        launcherObj.transform.rotation = Quaternion.identity;
        yield return new WaitForSeconds(0.3f);
        // Only angles of exactly 0 or 90 degrees on z are matched, for both the entrance and the
        // exit. Any other pair adds no new body.
        if (GameObject.Find("Wormhole(Clone)").transform.eulerAngles == Vector3.zero)
        {
            if (GameObject.FindGameObjectWithTag("Wormhole2").transform.eulerAngles == new Vector3(0, 0, 90))
            {
                launcherObj.AddComponent<Rigidbody2D>();
                launcherObj.GetComponent<Rigidbody2D>().mass = 2f;
                // Example: the entrance is at 0, the exit at 90, and preVelocity is (3, -4). The
                // magnitude of (0, -4) is 4, so the body leaves at (4, 0).
                float normarizeVelocity = new Vector2(0f, preVelocity.y).magnitude;
                launcherObj.GetComponent<Rigidbody2D>().velocity = normarizeVelocity * Vector2.right;
            }
            else if (GameObject.FindGameObjectWithTag("Wormhole2").transform.eulerAngles == Vector3.zero)
            {
                // The new body starts with zero velocity, so the object leaves at rest.
                if (launcherObj.GetComponent<Rigidbody2D>() == null)
                {
                    launcherObj.AddComponent<Rigidbody2D>();
                }
                launcherObj.GetComponent<Rigidbody2D>().mass = 2f;
                launcherObj.GetComponent<Collider2D>().enabled = true;
            }
        }
        else if(GameObject.Find("Wormhole(Clone)").transform.eulerAngles == new Vector3(0, 0, 90))
        {
            if (GameObject.FindGameObjectWithTag("Wormhole2").transform.eulerAngles == new Vector3(0, 0, 90))
            {
                launcherObj.AddComponent<Rigidbody2D>();
                launcherObj.GetComponent<Rigidbody2D>().mass = 2f;
                launcherObj.GetComponent<Collider2D>().enabled = true;
                // With the entrance at 90, only the horizontal speed is kept; (3, -4) leaves as
                // (3, 0).
                float normarizeVelocity = new Vector2(preVelocity.x, 0f).magnitude;
                launcherObj.GetComponent<Rigidbody2D>().velocity = normarizeVelocity * Vector2.right;
            }
            else if (GameObject.FindGameObjectWithTag("Wormhole2").transform.eulerAngles == Vector3.zero)
            {
                launcherObj.AddComponent<Rigidbody2D>();
                launcherObj.GetComponent<Rigidbody2D>().mass = 2f;
                launcherObj.GetComponent<Collider2D>().enabled = true;
            }
        }
    }
}
