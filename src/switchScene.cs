using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class switchScene : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Starts a new coroutine every frame; the first to finish its 6 seconds loads Level1.
        StartCoroutine(DelayChangeScene());
    }

    IEnumerator DelayChangeScene()
    {
        yield return new WaitForSeconds(6);
        SceneManager.LoadScene("Level1");
    }
}
