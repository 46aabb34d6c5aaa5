/*
 * Runs an endless tunnel ball game. Start gives the child rings alternating materials and lays
 * them out 10 units apart along z. Update then moves EmptySphere forward and spins each ring. Once
 * a ring falls more than 10 units behind Sphere, Update jumps it forward by the whole tunnel
 * length, recolours its children and adds to the score. Time.timeScale doubles as a state flag: 1
 * means running, 0.99 marks game over or the exit panel, and 0.98 marks that the game-over ad step
 * has run. Play starts SpeedTimer, which writes the speeds Update reads, and the static Instance
 * and currdiamonds let ColliderA report crashes and pickups back here.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Diagnostics;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class CirleGenerator : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so Instance is null for any caller that runs before this object's Awake.
    /// </summary>
    static CirleGenerator instance = null;
    public static CirleGenerator Instance
    {
        get
        {
            return instance;
        }
    }
    /// <summary>
    /// Degrees added on each axis to Sphere every frame while the game runs. It is not scaled by
    /// deltaTime, so the spin rate follows the frame rate.
    /// </summary>
    public int ballrotation;
    GameObject EmptySphere, Rotator;
    GameObject Sphere;
    GameObject Direction;
    /// <summary>
    /// Next ring position along z, used only while Start lays the rings out at 0, 10, 20 and so on.
    /// </summary>
    int posZ = 0;
    /// <summary>
    /// Units per second that EmptySphere moves; it stays 0 until SpeedTimer first runs.
    /// </summary>
    float speedofBall;
    /// <summary>
    /// Degrees per frame each ring turns about its y axis; this is not scaled by deltaTime.
    /// </summary>
    float speedofCubes;
    /// <summary>
    /// Index of the circlemat material used for ring children. It is drawn from 3 to 10, because
    /// the upper bound of the int Random.Range is excluded.
    /// </summary>
    int colour;
    int colourCounter;
    /// <summary>
    /// Alternates between 1 and 2 so neighbouring rings get different circlemat materials.
    /// </summary>
    int ringMaterial = 1;
    

    void Awake()        // its calling before Start. (For Singleton)
    {
        instance = this;
    }


    public GameObject MainMenuPanel1, ExitPanel1, GameOverPanel1;

    public GameObject SoundButton;

    public Sprite Sound_On_Sprite;

    public Sprite Sound_Off_Sprite;

    public AudioClip SoundCrash;
    public AudioClip SoundDiamond;
    public AudioClip SoundTickTick;
    public AudioClip SoundStart;

    AudioSource audioSource;
    /// <summary>
    /// True only between Play and GameOver or Restart. It gates touch steering and Sphere spin, but
    /// not tunnel movement, which depends on timeScale alone.
    /// </summary>
    bool gamestart;
    GameObject Diamond;

    void Start() //use for Initialization
    {

        // Time.timeScale carries over a scene load, so the 0.99 or 0.98 left by a game over must
        // be cleared here.
        Time.timeScale = 1;
        gamestart = false;
        GameOverPanel1.SetActive(false);
        ExitPanel1.SetActive(false);
        MainMenuPanel1.SetActive(true);



        //Reset Coin,Score,Speed
        if (!PlayerPrefs.HasKey("TotalCoins"))
        {
            PlayerPrefs.SetInt("TotalCoins", 0);
        }

        if (!PlayerPrefs.HasKey("TopScores"))
        {
            PlayerPrefs.SetInt("TopScores", 0);
        }
        if (!PlayerPrefs.HasKey("LastScores"))
        {
            PlayerPrefs.SetInt("LastScores", 0);
        }
        // colourCounter counts recycled rings; at 20 it resets and a new colour index is drawn, so
        // each colour lasts for about 21 ring recycles.
        colourCounter = 0;
        // Zeroed on every start so the HUD and the top-score check see only the current run.
        PlayerPrefs.SetInt("LastScores", 0);

        colour = UnityEngine.Random.Range(3, 11);

        // Gives every child of every ring the first colour.
        for (int j = 0; j < transform.childCount; j++)
        {

            for (int y = 0; y < transform.GetChild(j).transform.childCount; y++)
            {
                Material m1 = Resources.Load("circlemat/" + colour) as Material;
                transform.GetChild(j).transform.GetChild(y).GetComponent<MeshRenderer>().material = m1;
            }
        }
        // colourCounter was just set to 0, so this branch always makes it 1.
        if (colourCounter != 20)
        {
            colourCounter++;
        }
        else if (colourCounter == 20)
        {
            colourCounter = 0;
            colour = UnityEngine.Random.Range(3, 11);
        }

        // GameObject.Find returns only active objects, so these names must exist and be active
        // when Start runs.
        Diamond = GameObject.Find("diamond");

        EmptySphere = GameObject.Find("EmptySphere");

        Rotator = GameObject.Find("GameObjectR");

        Sphere = GameObject.Find("Sphere");

        Direction = GameObject.Find("DIR");
        int a = UnityEngine.Random.Range(1, 6);

        // changed starts false, so child 0 gets material 2, child 1 material 1, and so on, each
        // placed at z = 10 × index.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (changed)
            {
                ringMaterial = 1;
                changed = false;
            }
            else
            {
                ringMaterial = 2;
                changed = true;
            }

            Material m = Resources.Load("circlemat/" + ringMaterial) as Material;
            transform.GetChild(i).transform.gameObject.GetComponent<MeshRenderer>().material = m;

            transform.GetChild(i).transform.position = new Vector3(0, 0, posZ);
            posZ = posZ + 10;
        }
        // The score shown is tempCurrentScore / 2, so it starts at 1 and rises by one for every two
        // recycled rings.
        tempCurrentScore = 1;
        currdiamonds = 0;

        AudioListener.volume = 1;
        audioSource = GetComponent<AudioSource>();


        // Sound defaults to on the first time. The stored value then sets the button sprite and
        // pauses or resumes all audio through AudioListener.pause.
        if (!PlayerPrefs.HasKey("Sound"))
        {
            PlayerPrefs.SetInt("Sound", 1);
        }
        if (!PlayerPrefs.HasKey("Removeads"))
        {
            PlayerPrefs.SetInt("Removeads", 0);
        }
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            SoundButton.GetComponent<Image>().sprite = Sound_Off_Sprite;
            AudioListener.pause = true;
        }
        else
        {
            SoundButton.GetComponent<Image>().sprite = Sound_On_Sprite;
            AudioListener.pause = false;
        }

        // Places the first diamond 120 units beyond its scene position.
        DiamondS();
    }

    public void DiamondSSound()
    {
        audioSource.PlayOneShot(SoundDiamond, 1f);
    }

    /// <summary>
    /// Picks one of three lanes, with r from 1 to 3: left tilted −30, right tilted 30, or centre,
    /// lower and level. The diamond moves 120 units further along z from where it is now, so each
    /// call pushes it ahead rather than resetting it.
    /// </summary>
    public void DiamondS() // show diamond
    {
        int r = UnityEngine.Random.Range(1, 4);
        if (r == 1)
        {
            Diamond.gameObject.transform.position = new Vector3(-1.375f, -2.38f, Diamond.gameObject.transform.position.z + 120);
            Diamond.gameObject.transform.eulerAngles = new Vector3(0, 0, -30);

        }
        if (r == 2)
        {
            Diamond.gameObject.transform.position = new Vector3(1.375f, -2.38f, Diamond.gameObject.transform.position.z + 120);
            Diamond.gameObject.transform.eulerAngles = new Vector3(0, 0, 30);

        }
        if (r == 3)
        {
            Diamond.gameObject.transform.position = new Vector3(0f, -2.6f, Diamond.gameObject.transform.position.z + 120);
            Diamond.gameObject.transform.eulerAngles = new Vector3(0, 0, 0);
        }
    }
    public void GameOver() // Game over event
    {
        // 0.99 stops the movement in Update, which needs exactly 1. It is also the value
        // ShowAdOnGameOver checks when it runs half a second later.
        Time.timeScale = 0.99f;
        gamestart = false;
        GameOverPanel1.SetActive(true);
        ExitPanel1.SetActive(false);
        MainMenuPanel1.SetActive(false);
        Invoke("ShowAdOnGameOver", 0.5f);
    }
    public void exitgame()
    {
        audioSource.PlayOneShot(SoundTickTick, 1f);

        GameOverPanel1.SetActive(false);
        ExitPanel1.SetActive(true);
        MainMenuPanel1.SetActive(false);
        AdsManager.Instance.newbackpress();
    }


    public void Play()
    {
        gamestart = true;
        GameOverPanel1.SetActive(false);
        ExitPanel1.SetActive(false);
        MainMenuPanel1.SetActive(false);

        // Restores 1 after a game over or exit panel left 0.99 or 0.98.
        Time.timeScale = 1;
        // Stops the timer of an earlier Play, so only one coroutine writes the speeds.
        StopCoroutine("SpeedTimer");
        StartCoroutine("SpeedTimer");
    }

    public void Yes()
    {
        audioSource.PlayOneShot(SoundTickTick, 1f);
        Application.Quit();
    }
    public void No()
    {
        audioSource.PlayOneShot(SoundTickTick, 1f);
        GameOverPanel1.SetActive(false);
        ExitPanel1.SetActive(false);
        MainMenuPanel1.SetActive(true);
    }

    public void Sound()
    {
        // Toggles the saved flag, which Start reads again after the next load.
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            SoundButton.GetComponent<Image>().sprite = Sound_Off_Sprite;
            AudioListener.pause = true;
            audioSource.PlayOneShot(SoundTickTick, 1f);
            PlayerPrefs.SetInt("Sound", 0);
        }
        else
        {
            SoundButton.GetComponent<Image>().sprite = Sound_On_Sprite;
            AudioListener.pause = false;
            audioSource.PlayOneShot(SoundTickTick, 1f);
            PlayerPrefs.SetInt("Sound", 1);
        }
    }


    public void Share()
    {

        audioSource.PlayOneShot(SoundTickTick, 1f);
        string subject = " : ";

        string storeLink = "https://play.google.com/store/apps/details?id=com.example.ballgame";

        // Builds an Android send intent carrying the store link as plain text and starts it from
        // the current Unity activity. AndroidJavaClass works only in an Android build.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");

        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

        intentObject.Call<AndroidJavaObject>("setType", "text/plain");

        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);

        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), storeLink);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        currentActivity.Call("startActivity", intentObject);


    }

    public void More()
    {
        audioSource.PlayOneShot(SoundTickTick, 1f);
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
    }

    public void RateUs()
    {
        audioSource.PlayOneShot(SoundTickTick, 1f);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.ballgame");

    }
    /// <summary>
    /// Raises ball and ring-spin speed in steps; the waits add up, so the last step comes about
    /// 1400 seconds into a run. Before Play both speeds are 0, so nothing moves.
    /// </summary>
    public IEnumerator SpeedTimer()
    {
        speedofBall = 20;
        speedofCubes = 0.7f;
        yield return new WaitForSeconds(15);
        speedofBall = 25;
        speedofCubes = 0.9f;
        yield return new WaitForSeconds(35);
        speedofBall = 30;
        speedofCubes = 1f;
        yield return new WaitForSeconds(60);
        speedofBall = 35;
        speedofCubes = 1f;
        yield return new WaitForSeconds(90);
        speedofBall = 40;
        speedofCubes = 1.5f;
        yield return new WaitForSeconds(120);
        speedofBall = 45;
        speedofCubes = 1.5f;
        yield return new WaitForSeconds(180);
        speedofBall = 48;
        speedofCubes = 1.5f;
        yield return new WaitForSeconds(240);
        speedofBall = 50;
        speedofCubes = 1.5f;
        yield return new WaitForSeconds(300);
        speedofBall = 52;
        speedofCubes = 1.5f;
        yield return new WaitForSeconds(360);
        speedofBall = 55;
        speedofCubes = 1.5f;


    }
    public void Restart()
    {
        // Reloads scene 1, which runs Start again; the tunnel, score and speeds begin afresh.
        Application.LoadLevel(1);
        gamestart = false;
    }
    void FixedUpdate()
    {

    }

    public Vector3 delta = Vector3.zero;
    public float TouchSpeed = 10;
    private Vector3 lastPos = Vector3.zero;
    float zValue;

    void Update()
    {
        // Steering needs both a running timeScale and a started game, so dragging on the menus
        // does nothing.
        if (Time.timeScale == 1 && gamestart)
        {
            if (Sphere)
            {
                Sphere.transform.Rotate(ballrotation, ballrotation, ballrotation);
            }
            if (Input.GetMouseButtonDown(0))
            {
                // A press records the starting point, and later frames turn by the change since
                // the previous frame.
                lastPos = Input.mousePosition;
            }
            else if (Input.GetMouseButton(0))
            {

                delta = Input.mousePosition - lastPos;
                // Horizontal drag turns Rotator about z. For example, a 30 pixel move in a 0.016 s
                // frame with TouchSpeed 10 gives 30 × 0.016 × 10 = 4.8 degrees.
                zValue = (delta.x * Time.deltaTime) * TouchSpeed;
                Rotator.transform.Rotate(0, 0, zValue);

                lastPos = Input.mousePosition;

            }
        }
        #region exit point
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape goes back one screen: from the exit panel to the main menu, or from the main
            // menu to the exit panel.
            if (ExitPanel1.activeSelf)
            {
                audioSource.PlayOneShot(SoundTickTick, 1f);

                GameOverPanel1.SetActive(false);
                ExitPanel1.SetActive(false);
                MainMenuPanel1.SetActive(true);
            }



            else if (MainMenuPanel1.activeSelf)
            {
                audioSource.PlayOneShot(SoundTickTick, 1f);

                GameOverPanel1.SetActive(false);
                ExitPanel1.SetActive(true);
                MainMenuPanel1.SetActive(false);

            }



            // Not chained with else. When neither the exit panel nor the menu is up, as in play or
            // on the game over screen, Escape opens the exit panel and sets 0.99, which halts the
            // tunnel.
            if (ExitPanel1.activeSelf == false && MainMenuPanel1.activeSelf == false)
            {
                audioSource.PlayOneShot(SoundTickTick, 1f);
                Time.timeScale = 0.99f;
                GameOverPanel1.SetActive(false);
                ExitPanel1.SetActive(true);
                MainMenuPanel1.SetActive(false);

            }
        }
        #endregion





        // The tunnel runs only at timeScale 1. Before Play the speeds are still 0, so rings stay
        // put, but visibility and the HUD still update.
        if (Time.timeScale == 1)
        {
            EmptySphere.transform.Translate(0, 0, speedofBall * Time.deltaTime);
            // Rings sit 10 apart, so moving one forward by count × 10 puts it just after the
            // current last ring; with 8 rings that is 80 units.
            float tunnelLength = transform.childCount * 10;
            for (int i = 0; i < transform.childCount; i++)
            {

                transform.GetChild(i).transform.Rotate(0, speedofCubes, 0);

                // A ring more than 10 units behind Sphere is recycled, recoloured with the current
                // colour and counted toward the score.
                if (transform.GetChild(i).transform.position.z < Sphere.transform.position.z - 10)
                {
                    transform.GetChild(i).transform.position = new Vector3(0, 0, transform.GetChild(i).transform.position.z + tunnelLength);

                    for (int y = 0; y < transform.GetChild(i).transform.childCount; y++)
                    {
                        Material m1 = Resources.Load("circlemat/" + colour) as Material;
                        transform.GetChild(i).transform.GetChild(y).GetComponent<MeshRenderer>().material = m1;
                    }
                    if (colourCounter != 20)
                    {
                        colourCounter++;
                    }
                    else if (colourCounter == 20)
                    {
                        colourCounter = 0;
                        colour = UnityEngine.Random.Range(3, 11);
                    }
                    tempCurrentScore = tempCurrentScore + 1;
                    // After three recycles, tempCurrentScore is 4 and the saved score is 2.
                    PlayerPrefs.SetInt("LastScores", tempCurrentScore / 2);
                }
                // Rings more than 60 units ahead are hidden with their Animator off, and closer
                // rings are shown.
                if (transform.GetChild(i).transform.position.z < Sphere.transform.position.z + 60)
                {
                    transform.GetChild(i).transform.gameObject.SetActive(true);
                }
                else
                {
                    transform.GetChild(i).GetComponent<Animator>().enabled = false;
                    transform.GetChild(i).transform.gameObject.SetActive(false);
                }
                // Within 50 units the Animator runs and the ring's local rotation is set to a
                // fixed value every frame. This replaces, for this frame, the y turn applied
                // above.
                if (transform.GetChild(i).transform.position.z < Sphere.transform.position.z + 50)
                {
                    transform.GetChild(i).GetComponent<Animator>().enabled = true;
                    transform.GetChild(i).transform.localEulerAngles = new Vector3(0, 270, -270);
                }
                // When the diamond is passed by more than 10 units, it takes the same three-lane
                // pick as DiamondS, 120 units further on. The check sits inside the ring loop, but
                // after the move the diamond is ahead of Sphere, so later passes in the same frame
                // skip it.
                if (Diamond.transform.position.z < Sphere.transform.position.z - 10)
                {
                    int r = UnityEngine.Random.Range(1, 4);
                    print("aad" + r);
                    if (r == 1)
                    {
                        Diamond.gameObject.transform.position = new Vector3(-1.375f, -2.38f, Diamond.gameObject.transform.position.z + 120);
                        Diamond.gameObject.transform.eulerAngles = new Vector3(0, 0, -30);
                    }
                    if (r == 2)
                    {
                        Diamond.gameObject.transform.position = new Vector3(1.375f, -2.38f, Diamond.gameObject.transform.position.z + 120);
                        Diamond.gameObject.transform.eulerAngles = new Vector3(0, 0, 30);
                    }
                    if (r == 3)
                    {
                        Diamond.gameObject.transform.position = new Vector3(0f, -2.6f, Diamond.gameObject.transform.position.z + 120);
                        Diamond.gameObject.transform.eulerAngles = new Vector3(0, 0, 0);
                    }
                    int RandomB = UnityEngine.Random.Range(1, 6);
                }
            }
            // Looked up by name every frame; Coin shows the diamonds picked up this run.
            GameObject.Find("Top").transform.GetComponent<Text>().text = "Top : " + PlayerPrefs.GetInt("TopScores");
            GameObject.Find("Coin").transform.GetComponent<Text>().text = "" + currdiamonds;
            GameObject.Find("Last").transform.GetComponent<Text>().text = "" + PlayerPrefs.GetInt("LastScores");
            // The top score follows the current score as soon as it is passed.
            if (PlayerPrefs.GetInt("LastScores") > PlayerPrefs.GetInt("TopScores"))
            {
                PlayerPrefs.SetInt("TopScores", PlayerPrefs.GetInt("LastScores"));
            }


        }

        // While stopped, Coin switches to the saved all-time total.
        if (Time.timeScale != 1)
        {
            GameObject.Find("Coin").transform.GetComponent<Text>().text = "" + PlayerPrefs.GetInt("TotalCoins");
        }


    }

    /// <summary>
    /// Diamonds picked up this run. It is static so ColliderA can add to it, and Start zeroes it.
    /// </summary>
    public static int currdiamonds;

    int tempCurrentScore;
    /// <summary>
    /// Toggle for the ring material alternation in Start; it starts false.
    /// </summary>
    bool changed;

    public void ShowAdOnGameOver()
    {
        // Acts only if timeScale still holds the 0.99 set by GameOver, so a Play within the half
        // second skips the ad. 0.98 then marks the step as done, and a is 1 or 2, choosing one of
        // two AdsManager calls with even odds.
        if (Time.timeScale == 0.99f)
        {
            int a = UnityEngine.Random.Range(1, 3);
            if (a == 1)
            {
                AdsManager.Instance.S1_Heyzap_Unity_StartApp();
            }
            if (a == 2)
            {
                AdsManager.Instance.S2_Heyzap_Unity_StartApp();
            }


            Time.timeScale = 0.98f;
        }
    }


}
