/*
 * Moves a platform toward a target object while objects named Up are inside this trigger, and
 * returns it once they have all left. Enter and exit events keep a count of Up objects and set one
 * of two flags. Update then steps the platform each frame with MoveTowards until it is within 0.02
 * units of the target or of the recorded start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MoveRoadTrigger : MonoBehaviour
{
    public GameObject moveRoad;

    public Vector3 startPosition;

    public GameObject EndPosition;

    private float roadMoveSpeed = 2f;

    /// <summary>
    /// Counts the Up colliders inside the trigger. The return starts only when this count drops to
    /// zero.
    /// </summary>
    private int triggerObjCount;


    private bool isMoveRoad = false;

    private bool isBackRoad = false;

    private bool isArrived = false;


    void Start()
    {
        // The public startPosition is replaced here by the road's position when Start runs.
        startPosition = moveRoad.transform.position;
        // Overrides the initializer and any inspector value. At 4 units per second and 50 frames
        // per second, the road moves 0.08 units per frame.
        roadMoveSpeed = 4;
    }

 
    void OnTriggerEnter2D(Collider2D collision)
    {
       
        if (collision.gameObject.name == "Up")
        {
            triggerObjCount++;
            isMoveRoad = true;
            // Entering cancels any return already in progress.
            isBackRoad = false;
        }
    }

    

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Up")
        {
            triggerObjCount--;
            if (triggerObjCount == 0)
            {
                isBackRoad = true;
                isMoveRoad = false;
            }
        }
       
    }

    void Update()
    {
        if (isMoveRoad)
        {
            // MoveTowards never overshoots, so the road settles on the target and the 0.02
            // threshold then clears the flag.
            if ((moveRoad.transform.position - EndPosition.transform.position).magnitude > 0.02)
            {
                StartMoveRoad();
            }
            else
            {
                isMoveRoad = false;
            }
        }

        if (isBackRoad)
        {
            if ((moveRoad.transform.position - startPosition).magnitude > 0.02)
            {
                StartBackRoad();
            }
            else
            {
                isBackRoad = false;
            }
        }
    }
    //向上运动
    public void StartMoveRoad()
    {
        moveRoad.transform.position = Vector3.MoveTowards(moveRoad.transform.position, EndPosition.transform.position, roadMoveSpeed * Time.deltaTime);
    }

    //回到原位
    public void StartBackRoad()
    {
        moveRoad.transform.position = Vector3.MoveTowards(moveRoad.transform.position, startPosition, roadMoveSpeed * Time.deltaTime);
    }
}
