/*
 * Handles the ball's contacts. Entering the Destination trigger plays the win music, removes the
 * Rigidbody2D and reports to MyGameManager. Trigger zones record the ball's velocity before
 * impacts: zones tagged RecordVelocity for stones, and one named RecordV for three-boxes. Hitting
 * a Stone reflects the recorded velocity, and hitting a BoxThree after entering RecordV at a speed
 * above 1 breaks the box.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Sphere : MonoBehaviour {

    public Collider2D destination;


    public GameObject threeBoxParticle;

    GameObject threeBox;

    Vector2 m_preStoneVelocity = Vector2.zero;
    /// <summary>
    /// Zero until the matching trigger is entered, so a box hit before any RecordV entry never
    /// breaks.
    /// </summary>
    Vector2 m_preThreeVelocity = Vector2.zero;

    // Use this for initialization
    void Start () {
        if (GameObject.Find("Destination"))
        {
            destination = GameObject.Find("Destination").GetComponent<Collider2D>();

            
        }
        threeBoxParticle = Resources.Load("Effect/ThreeBoxDestory") as GameObject;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision == destination)
        {

            MyGameManager.instance.PlayWinMusic();

            Destroy(gameObject.GetComponent<Rigidbody2D>());
            MyGameManager.instance.ReachDestination();
        }
        if (collision.gameObject.tag == "RecordVelocity")
        {
            
            m_preStoneVelocity = gameObject.GetComponent<Rigidbody2D>().velocity;
        }
        if (collision.gameObject.name == "RecordV")
        {
            m_preThreeVelocity = gameObject.GetComponent<Rigidbody2D>().velocity;
        }
    }


    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Stone")
        {
            ContactPoint2D contact = collision.contacts[0];

            // Uses the recorded speed, not the current one. Example: a recorded (3,-4) against
            // normal (0,1) reflects (0.6,-0.8) to (0.6,0.8), which is scaled by 5 to (3,4).
            Vector2 direction = Vector2.Reflect(m_preStoneVelocity.normalized, contact.normal);
            gameObject.GetComponent<Rigidbody2D>().velocity = direction.normalized * m_preStoneVelocity.magnitude;
        }
        if (collision.gameObject.name == "BoxThree(Clone)" || collision.gameObject.name == "BoxThree")
        {
            
            if (m_preThreeVelocity.magnitude > 1)
            {
                threeBox = collision.gameObject;
                StartCoroutine(BoxThreeCollision());
            }
        }
    }

    IEnumerator BoxThreeCollision()
    {

        Vector2 worldPosition = threeBox.transform.position;
        var particle = Instantiate(threeBoxParticle, worldPosition, Quaternion.identity);
        // The box is moved off to (-8,-8) at once and destroyed 0.1 s later; the particle is
        // destroyed 2 s after that.
        threeBox.transform.position = new Vector2(-8, -8);
        // Copied before the wait, since another box broken meanwhile overwrites threeBox.
        GameObject box = threeBox;
        yield return new WaitForSeconds(.1f);
        Destroy(box);
        yield return new WaitForSeconds(2);
        Destroy(particle);

    }
}
