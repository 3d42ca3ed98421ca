using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reveals the Text's starting string one character at a time once isTextActive is set.
/// </summary>
public class PlayText : MonoBehaviour {

    /// <summary>
    /// Despite its name, this is seconds per character: at 0.2, a 10-character string takes about
    /// 2.2 s.
    /// </summary>
    public float charPerSecond = 0.2f;
    //Our UI Text
    private Text text;
    //Index position int he char Array
    private int charIndex = 0;

    //Check if the text is active
    public static bool isTextActive = false;

    float timer = 0;
    //Our string
    string word;

	void Start () {

        
        
        text = gameObject.GetComponent<Text>();
        //Set the word equal to the text Text
        word = text.text;
        //Set our Text Text to an empty String so we can animate it
        text.text = null;
        isTextActive = false;
    }

    //Update once Per Frame
    void Update()
    {
        // The <= lets the last pass print the whole string, since Substring(0, Length) is valid.
        if (isTextActive && charIndex <= word.Length)
        {
            timer += Time.deltaTime;
            //Compare the time to our charPerSecond float
            if (timer > charPerSecond)
            {
                timer = 0;
                //Print the substring of our string 
                text.text = word.Substring(0, charIndex);
                //Increase the index number so the next character in line is printed.
                charIndex++;
            }
        }
        
    }
}
