/*
 * Runs a level's win and lose loop. Start collects every Character-tagged object. Each Update
 * counts the characters with happiness >= 0, picks music and background colour from that count,
 * and checks end states. All characters happy starts winScreen, which plays a fanfare and loads
 * nextScene. Three or more unhappy starts a countdown of timeLimit seconds shown in countDownText,
 * which loads GameOver when it runs out. The countdown resets when fewer than three are unhappy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class gameManager : MonoBehaviour
{
    /// <summary>
    /// Starting at -9 lets the nine-second gap in the win check pass soon after launch. After a
    /// win, the check blocks another win for nine seconds.
    /// </summary>
    float SceneSwitchTime = -9.0f;
    public GameObject selectedObject;
    public GameObject[] characters;
    int[] happinessList;
    bool winCondition;
    public GameObject StageClearText;
    Text myText;
    public string nextScene;

    int nChar;
    int nHappy;
    int nAngry;
    
    public AudioSource musicNeutral;
    public AudioSource musicBad;
    public AudioSource musicGood;
    public SpriteRenderer backgroundCircuit;

    private bool waitedOnStart;

    public AudioClip winFanfare;

    public AudioSource source;

    float startFanfareTime;

    float countDownStart;
    public float timeLimit = 20.0f;
    float countDownTime;
    private bool startedCount;
    public Text countDownText;
    // Start is called before the first frame update
    void Start()
    {
        myText = StageClearText.GetComponent<UnityEngine.UI.Text>();
        // Size 1 keeps the stage-clear text tiny until winScreen sets it to 36.
        myText.fontSize = 1;
        winCondition = false;
        // The list is fixed here, so characters created later are never counted.
        characters = GameObject.FindGameObjectsWithTag("Character");

        nChar = characters.Length;
        nHappy = 0;

        winCondition = false;

        foreach (GameObject c in characters) {
        }
        
    }

    // Update is called once per frame
    void Update()
    {   
        if (!waitedOnStart) {
        StartCoroutine("Wait");
        }

        nHappy = 0;

        foreach (GameObject c in characters) {
        if (c.GetComponent<CharStatus>().happiness >=0) {
            nHappy++;
        }
        nAngry = nChar - nHappy;
        
    }
    // The thresholds are fixed counts, not fractions of nChar. Four or more happy gives good
    // music, exactly three gives neutral, and two or fewer gives bad.
    if (nHappy >=4) {
        musicGood.volume = 1;
        musicBad.volume = 0;
        musicNeutral.volume = 0;
        backgroundCircuit.color = UnityEngine.Color.green;
        
        
       
    }
    else if (nHappy > 2) {
        musicGood.volume = 0;
        musicBad.volume = 0;
        musicNeutral.volume = 1;
        backgroundCircuit.color = UnityEngine.Color.yellow;

    }
    else {
         backgroundCircuit.color = UnityEngine.Color.red;
         musicGood.volume = 0;
        musicBad.volume = 1;
        musicNeutral.volume = 0;
        
    }
        // The non-short-circuit & evaluates every part. nHappy > 0 stops a level with no
        // characters from winning at once.
        if (nHappy == nChar & nHappy > 0 & (Time.time - SceneSwitchTime > 9)) {
            
            winCondition = true;
            SceneSwitchTime = Time.time;
            startFanfareTime = Time.time;
            nHappy = 0;
            StartCoroutine(winScreen());
            
        }
        else if (!winCondition & nAngry >= 3 & !startedCount) {

            countDownStart = Time.time;
            startedCount = true;
        }
        else if (nAngry <3) {
            startedCount = false;
            
            countDownText.text = "";
        }
        else if (nAngry >=3 & startedCount & (Time.time - countDownStart) > timeLimit) {
            print("gameOver");
            SceneManager.LoadScene("GameOver");
        }

        if (startedCount) {
            // Shows the remaining seconds rounded, so 12.6 left displays 13.
            countDownText.text = Mathf.Round(timeLimit - (Time.time-countDownStart)).ToString();
        }
    }

    IEnumerator winScreen()
    {
        
        myText.fontSize = 36;
        
        musicGood.volume = 0;
        musicBad.volume = 0;
        musicNeutral.volume = 0;
        musicNeutral.mute = true;
        musicGood.mute = true;
        musicBad.mute = true;
        source.PlayOneShot(winFanfare);
        // The wait of eight seconds is shorter than the nine-second win gap, so the win cannot
        // fire again before the scene loads.
        yield return new WaitForSeconds(8);
        
        SceneManager.LoadScene(nextScene);
        

    }


    IEnumerator Wait() {
        print("Waiting");
        yield return new WaitForSeconds(5f);
    }


}
