using UnityEngine;

/// <summary>
/// Moves the currently selected object onto whatever a left click hits with a 3D raycast within 100
/// units.
/// </summary>
public class MoveRobot : MonoBehaviour
{

    public gameManager gameManager;
    public GameObject selectedObject;


    private float myZ;
    void Start()
    {
        gameManager = gameObject.GetComponentInParent<gameManager>();
        // Throws if gameManager has no selected object yet, because selectedObject is dereferenced
        // before use.
        selectedObject = gameManager.selectedObject.gameObject;
        

    }

    // Update is called once per frame
    void Update()
    {
        selectedObject = gameManager.selectedObject.gameObject;
        doMove();
    }

    public void doMove() {
        RaycastHit hit;
        if (Input.GetMouseButtonDown(0) && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100.0f))
        {
            if (hit.transform != null)
            {
                   myZ = selectedObject.transform.position.z;
                                // The hit object's whole position is copied, z included; myZ is
                                // stored but not reapplied.
                                selectedObject.transform.position = hit.transform.position;

            }
        }
    }

    
}
