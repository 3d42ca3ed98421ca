/*
 * Handles objects leaving this trigger area. The sphere leaving calls the manager's SphereBack. A
 * spawned box leaving is destroyed, its shared static count on MyGameManager goes up by one, the
 * matching UI label is rewritten, and the matching box icon is passed to ChangeWhite.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameArea : MonoBehaviour
{

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Sphere")
        {
            MyGameManager.instance.SphereBack();
        }

        // The sphere check stands apart from this chain, so it is tested on every exit. Box names
        // end in "(Clone)" because Unity names instantiated copies that way.
        if (collision.gameObject.name == "BoxOne(Clone)")
        {
            Destroy(collision.gameObject);
            // Counts only grow here. For example, a count of 2 becomes 3 and the label then reads
            // "x3".
            MyGameManager.oneBoxCount++;
            GameObject.Find("OneBoxCount").GetComponent<Text>().text = "x" + MyGameManager.oneBoxCount.ToString();
            MyGameManager.instance.ChangeWhite(GameObject.Find("OneBox"));
        }
        else if (collision.name == "BoxTwo(Clone)")
        {
            Destroy(collision.gameObject);
            MyGameManager.twoBoxCount++;
            GameObject.Find("TwoBoxCount").GetComponent<Text>().text = "x" + MyGameManager.twoBoxCount.ToString();
            MyGameManager.instance.ChangeWhite(GameObject.Find("TwoBox"));
        }
        else if (collision.name == "BoxThree(Clone)")
        {
            Destroy(collision.gameObject);
            MyGameManager.threeBoxCount++;
            GameObject.Find("ThreeBoxCount").GetComponent<Text>().text = "x" + MyGameManager.threeBoxCount.ToString();
            MyGameManager.instance.ChangeWhite(GameObject.Find("ThreeBox"));
        }
    }
    
}
