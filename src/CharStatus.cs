/*
 * Keeps one character's happiness score, clamps it each frame to the min/max range, and shows it.
 * The number goes to the text on child 1, and the object's name goes to the label on child 2. The
 * "Collider" sprite turns red when the score is negative and green otherwise. DetectCollisions
 * changes the score, and gameManager reads it.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class CharStatus : MonoBehaviour
{
    // Start is called before the first frame update

    public int happiness;

    /// <summary>
    /// Clamping runs every Update, so a change past a bound is cut back on the next frame: 1001
    /// becomes 1000.
    /// </summary>
    public int maxHappiness = 1000;
    public int minHappiness = -1000;


    TextMeshPro statusText;
    TextMeshPro charName;
    SpriteRenderer myLine;
    void Start()
    {
        // Depends on child order: index 1 must hold the score text and index 2 the name label.
        statusText = transform.GetChild(1).GetComponent<TextMeshPro>();
        charName = transform.GetChild(2).GetComponent<TextMeshPro>();
        charName.text = gameObject.name;

        myLine = transform.Find("Collider").GetComponent<SpriteRenderer>();

    }

    // Update is called once per frame
    void Update()
    {
        happiness = Mathf.Clamp(happiness, minHappiness, maxHappiness);
        statusText.text = happiness.ToString();
        // Zero is not negative and so shows green, which matches gameManager counting happiness >=
        // 0 as happy.
        if (happiness <0)
        {
            statusText.faceColor = Color.red;
            if (happiness < -1)
            {
                myLine.color = Color.red;
            }
            else {
                myLine.color = Color.red;
            }
            // Returning here skips the green text colour below, so the number stays red.
            return;
        }
        else if (happiness >=1) {
            
            myLine.color = Color.green;
        }
        else {
            myLine.color = UnityEngine.Color.green;
            
        }
        statusText.faceColor = UnityEngine.Color.green;
        
        
    }
}
