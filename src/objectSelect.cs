/*
 * Handles click-to-swap selection. Each left click raycasts from the main camera up to 100 units,
 * and only Character-tagged hits matter. The first hit selects the character, plays select1,
 * enlarges its Sprite child and passes it to gameManager. The next hit swaps the two characters'
 * positions if their child-4 2D colliders touch, plays select2 on a swap, then always deselects.
 */
using UnityEngine;

public class objectSelect : MonoBehaviour
{

    public GameObject selectedObject;

    public GameObject dialogueUI;

    public gameManager gameManager;

    public Vector3 prevObjPos;

    GameObject go;

    GameObject firstObject;

    AudioSource SFX;

    public AudioClip select1;
    public AudioClip select2;

    Vector3 origScale;
    void Start()
    {
        gameManager = gameObject.GetComponent<gameManager>();
        SFX = gameObject.GetComponent<AudioSource>();

        // This fixed scale is used both for enlarging, where 1.7 × 1.25 = 2.125, and for restoring
        // on deselect.
        origScale = new Vector3(1.7f,1.7f,1);
    }

    // Update is called once per frame
    void Update()
    {

        RaycastHit hit;
        if (Input.GetMouseButtonDown(0) && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100.0f))
        {
            if (hit.transform != null)
            {
                
                if (hit.transform.gameObject.CompareTag("Character")) {
                    go = hit.transform.gameObject;
                    if(selectedObject) { //if there is an object selected, do the switheroo
                        print("Selecting second");
                        // The position is saved before moving, so the clicked character can take
                        // the selected one's old spot.
                        prevObjPos = selectedObject.transform.position;
                        print(go.transform.GetChild(4).name);
                        // IsTouching reads contact state from the last physics step, so both
                        // characters need a Collider2D on child 4.
                        if (go.transform.GetChild(4).GetComponent<Collider2D>().IsTouching(selectedObject.transform.GetChild(4).GetComponent<Collider2D>())) { //If both characters are in the same room
                            
                            selectedObject.transform.position = go.transform.position;
                            go.transform.position = prevObjPos;
                            SFX.PlayOneShot(select2);
                        }
                            // The scale is reset and the selection cleared whether or not the swap
                            // happened.
                            selectedObject.transform.Find("Sprite").localScale = origScale;
                            selectedObject = null;
                        }
                    else { //else, select the object
                        print("Selecting first");
                        SFX.PlayOneShot(select1);
                        selectedObject = go;
                        // MoveRobot reads this field each frame to know which object to move.
                        gameManager.selectedObject = go;
                        go.transform.Find("Sprite").localScale = new Vector3(origScale.x* 1.25f,origScale.y*1.25f,origScale.z);
                        
                    }
                    
                        
                }
         
            }
        }
         
    }




}
