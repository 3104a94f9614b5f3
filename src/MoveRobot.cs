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
        // Stays null until gameManager has a selected object.
        selectedObject = gameManager.selectedObject;
        

    }

    // Update is called once per frame
    void Update()
    {
        selectedObject = gameManager.selectedObject;
        doMove();
    }

    public void doMove() {
        RaycastHit hit;
        if (Input.GetMouseButtonDown(0) && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100.0f))
        {
            if (hit.transform != null && selectedObject)
            {
                   myZ = selectedObject.transform.position.z;
                                // The hit object's x and y are taken; the selected object keeps its own z.
                                selectedObject.transform.position = new Vector3(hit.transform.position.x, hit.transform.position.y, myZ);

            }
        }
    }

    
}
