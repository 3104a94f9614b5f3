/*
 * Changes the parent CharStatus happiness while this trigger overlaps other characters' colliders.
 * Entering next to a listed incompatible name lowers the score by one, and a compatible name
 * raises it. Exiting undoes that change, so the score tracks current overlaps. Triggers tagged
 * MoveArea are ignored.
 */
using System.Collections.Generic;
using UnityEngine;


public class DetectCollisions : MonoBehaviour
{   
    public List<string> incompatibleChars;
    public List<string> compatibleChars;
    CharStatus charStatus;
    void Start() {
        // Searches this object first and then its ancestors for the CharStatus to change.
        charStatus = transform.GetComponentInParent<CharStatus>();
    }
    // Start is called before the first frame update

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D other) {
         if (other.gameObject.CompareTag("MoveArea")) {
            
         }
         else {
             // Matching uses the other collider's parent name, so that collider needs a parent. A
             // name in both lists counts only as incompatible.
             if (incompatibleChars.Contains(other.transform.parent.gameObject.name)) {
                charStatus.happiness--;
             }
             else if (compatibleChars.Contains(other.transform.parent.gameObject.name)) {
                charStatus.happiness++;
             }
             
         }
         
    }

    private void OnTriggerExit2D(Collider2D other) {
         if (other.gameObject.CompareTag("MoveArea")) {
            
         }
         else {
             // Mirrors the enter step. Entering next to an incompatible character takes 0 to -1,
             // and leaving brings it back to 0.
             if (incompatibleChars.Contains(other.transform.parent.gameObject.name)) {
                charStatus.happiness++;
             }
             else if (compatibleChars.Contains(other.transform.parent.gameObject.name)) {
                charStatus.happiness--;
             }
             
         }
    }

}
