/*
 * Runs one gameplay level. Start enables the car pair matching "selectedCar", picks on-screen
 * controls from "mode", resets the static flags and, outside free-fly, starts dec as a one-second
 * countdown. The static fields are shared state: button handlers set the input flags, myCar sets
 * isLevelComplete and reads isCar, and Update reads isGameOver, isLevelComplete and no_of_cars
 * every frame. Update turns these flags into dialogs, interstitials, time-scale changes and saved
 * "levelComplete" progress. firstTimeAd lets each dialog and its ad happen once, until
 * resumeButton or rewardVideoButton re-arms it. changeMode swaps between the car and the plane at
 * matching positions.
 */
using UnityEngine;
using System.Timers;
using UnityEngine.UI;


public class myPlayController : MonoBehaviour {


    public GameObject Controls,steeringControls,buttonControls;

    /// <summary>
    /// Static so other scripts can read the on-screen button state without a reference; Start
    /// clears them all so a held button does not carry over between scenes.
    /// </summary>
    public static bool isBrakeBtn,isReverseBtn,isLeftBtn,isRightBtn,isRaceBtn=false;

    public GameObject pauseDg;
    public GameObject controllerDg;
    public GameObject levelCompleteDg;
    private bool isPause;

    public int levelTime;
    public Text timerText;
    bool firstTimeAd;

    public GameObject gameOverDg;
   

    public GameObject playercar;
    public GameObject airPlane;

    public static bool isCar, isLevelComplete, isGameOver;
  
    public static int no_of_cars;
    public int carToBeDestroy;
    public Text noOfCarsText;
    GameObject flight;

    public GameObject levelCompBtn;

    GameObject instruction;
    bool stopInst;

    public GameObject simpleCar0;
    public GameObject flyingCar0;


    public GameObject simpleCar1;
    public GameObject flyingCar1;

    public GameObject simpleCar2;
    public GameObject flyingCar2;

    public GameObject simpleCar3;
    public GameObject flyingCar3;

    GameObject race,brake;

    int freeFlyMode_position;
    public Transform position0;
    public Transform position1;
    public Transform position2;

    private static int adCounter;
    public Image foreGround;
    private static float time;
    private static Timer timer;
    private bool a;
    private float progInt = 10;


    void Start()
    {
        a = true;

        // The free-fly scene runs at a scale just under 1 and later pauses at a tiny nonzero
        // scale, while other scenes use exactly 1 and 0.
        time = 5000;
        if ( Application.loadedLevelName == "freeFlyMode")
        {
            Time.timeScale = 0.999999f;
        }
        else
        {
            Time.timeScale = 1;
        }

        race = GameObject.Find("race");
        brake = GameObject.Find("brake");


        // Values 1 to 3 pick their own car pair; any other value, including an unset key, uses
        // pair 0.
        if (PlayerPrefs.GetInt("selectedCar") == 1)
        {
                simpleCar1.SetActive(true);
                flyingCar1.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("selectedCar") == 2)
        {
               simpleCar2.SetActive(true);
                flyingCar2.SetActive(true);
          
        }
        else if (PlayerPrefs.GetInt("selectedCar") == 3)
        {
                simpleCar3.SetActive(true);
                flyingCar3.SetActive(true);
           
        }
        else
        {
                simpleCar0.SetActive(true);
                flyingCar0.SetActive(true);
        }

        // Flight and instruction are looked up only outside the tutorial and build indices 11 and
        // 22; in those scenes they stay null.
        if (Application.loadedLevelName != "new Level 1 tutorial" && Application.loadedLevel != 11 && Application.loadedLevel != 22)
        {
            flight = GameObject.Find("Flight");
            instruction = GameObject.Find("instruction");
            flight.SetActive(true);
            instruction.SetActive(false);
        }

        levelCompBtn.SetActive(false);
        // The level completes when this count, taken from the inspector value, reaches 0.
        no_of_cars = carToBeDestroy; //number of cars to destroy
        isLevelComplete = false;
        isGameOver = false;

        playercar.SetActive(true);
        airPlane.SetActive(false);
        isCar = true;


        gameOverDg.SetActive(false);
        firstTimeAd = true;

        if (Application.loadedLevelName == "freeFlyMode")
        {
 
        }
        else
        {
            // dec first runs after one second, then once a second; free-fly has no countdown.
            InvokeRepeating("dec", 1, 1);
     
        }
          levelCompleteDg.SetActive(false);
          isPause = false;

          controllerDg.SetActive(true);


        //for mode

        if (PlayerPrefs.GetString("mode") == "steering")
        {
            //use steering
            steeringControls.SetActive(true);
            buttonControls.SetActive(false);
        }
        if (PlayerPrefs.GetString("mode") == "buttons")
        {               //use buttons
            steeringControls.SetActive(false);
            // At build index 3 the button controls are left as the scene has them.
            if (Application.loadedLevel != 3)
            {
                buttonControls.SetActive(true); //use buttons after tutorial level
            }
        }
        if (PlayerPrefs.GetString("mode") == "tilt")
        {
            //use tilt controls
            steeringControls.SetActive(false);
            buttonControls.SetActive(false);
        }

        isRaceBtn = false;
        isBrakeBtn = false;
        isReverseBtn = false;
        isLeftBtn = false;
        isRightBtn = false;

    }

    void Update()
    {

        // firstTimeAd stops the ad and dialog from repeating every frame while isGameOver stays
        // set.
        if (isGameOver && firstTimeAd)
        {
            AdsManager.ShowAdmobInterstitial();
            Controls.SetActive(false);
            gameOverDg.SetActive(true);
            firstTimeAd = false;
            if (Application.loadedLevelName == "freeFlyMode")
            {
                Time.timeScale = 0.000009f;
            }
            else
            {
                Time.timeScale = 0;
            }
          
        }

        timerText.text = "" + levelTime;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!isLevelComplete && !isGameOver){
            isPause = !isPause;
            // If a dialog has already consumed firstTimeAd, Escape falls through to resumeButton
            // instead of pausing.
            if (isPause  && firstTimeAd)
            {
                controllerDg.SetActive(false);
                Controls.SetActive(false);
                pauseDg.SetActive(true);
                firstTimeAd = false;
                if (Application.loadedLevelName == "freeFlyMode")
                {
                    Time.timeScale = 0.000009f;
                }
                else
                {
                    Time.timeScale = 0;
                }

            }
            else
            {
                resumeButton();
            }
            }
        }

        noOfCarsText.text = no_of_cars + "";

        //for racecars counts

        if (no_of_cars <= 0 && Application.loadedLevelName != "freeFlyMode")
        {
            isLevelComplete = true;
     

            // Progress is stored as build index + 1 and only raised. Finishing index 6 with 5
            // stored saves 7; replaying index 4 with 7 stored changes nothing.
            if(PlayerPrefs.GetInt("levelComplete")<=Application.loadedLevel){
                PlayerPrefs.SetInt("levelComplete", Application.loadedLevel + 1);

            }
            CancelInvoke("dec");  //stop dec() function

            if (Application.loadedLevel == 1 && !stopInst)
            {
                flight.SetActive(true);
                levelCompBtn.SetActive(false);
                instruction.SetActive(true);
                stopInst = true;

            }
        }

        if (isLevelComplete && firstTimeAd)
        {
            // The completion dialog appears after one second of scaled time.
            Invoke("GameComplete", 1);
            firstTimeAd = false;
        }

        if (Input.GetKeyDown(KeyCode.G))     //switch mode
        {
            changeMode();
        }
    }

    void GameComplete()
    {
        AdsManager.ShowAdmobInterstitial();
        Time.timeScale = 0;
        Controls.SetActive(false);
        levelCompleteDg.SetActive(true);
    }

    public void loadeNextLevel()
    {
        Application.LoadLevel(Application.loadedLevel + 1);
    }

	//changemode
    public void changeMode()
    {
        // The references are cached because GameObject.Find only returns active objects, and this
        // method deactivates them.
        if (race == null)
        {
            race = GameObject.Find("race");
        }

        if (brake == null)
        {
            brake = GameObject.Find("brake");
        }

        isCar = !isCar;
        if (isCar)
        {
          

            // The offsets are on world axes, not relative to the vehicle's facing: the car lands
            // 0.627 below and 0.55 behind on z, while the plane goes 0.627 above and 0.53 ahead.
            playercar.transform.position = new Vector3(airPlane.transform.position.x
                        , airPlane.transform.position.y - .627f
                        , airPlane.transform.position.z - .55f);
            playercar.transform.rotation = airPlane.transform.rotation;
            airPlane.SetActive(false);
            playercar.SetActive(true);


            race.SetActive(true);
            brake.SetActive(true);
        }
        else
        {

            airPlane.transform.position = new Vector3(
                        playercar.transform.position.x
                        , playercar.transform.position.y + .627f
                        , playercar.transform.position.z + .53f);
            airPlane.transform.rotation = playercar.transform.rotation;
            playercar.SetActive(false);
            airPlane.SetActive(true);

            race.SetActive(false);
            brake.SetActive(false);
        }
        // Only the active vehicle can be found by tag, so the map needle follows whichever one was
        // just enabled.
        MapCanvasController.playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
    }

    //for race button values
    public void raceBtnUp()
    {
        isRaceBtn = false;
    }

    public void raceBtnDown()
    {
        isRaceBtn = true;
    }

    //for reverse button values

    public void reverseBtnUp()
    {
        isReverseBtn = false;
    }

    public void reverseBtnDown()
    {
        isReverseBtn = true;
    }



    //for brake button values
    public void brakeBtnUp()
    {
        isBrakeBtn = false;
    }

    public void brakeBtnDown()
    {
        isBrakeBtn = true;
    }



    //for left steering values
    public void leftSteerBtnUp()
    {
        isLeftBtn = false;
    }

    public void leftSteerBtnDown()
    {
        isLeftBtn = true;
    }


    //fro right steering values
    public void rightSteerBtnUp()
    {
        isRightBtn = false;
    }

    public void rightSteerDown()
    {
        isRightBtn = true;
    }



    /// <summary>
    /// Unlike Escape, this button ignores firstTimeAd and always uses a time scale of 0.
    /// </summary>
    public void pauseButton()
    {
        if (!isLevelComplete && !isGameOver)
        {
            AdsManager.ShowAdmobInterstitial();
            Time.timeScale = 0;
            isPause = true;
            controllerDg.SetActive(false);
            Controls.SetActive(false);
            pauseDg.SetActive(true);
        }

    }

    /// <summary>
    /// Revives after game over: clears the flag, re-arms the dialogs and grants 50 seconds only
    /// when 20 or fewer remain, so 0 becomes 50. The countdown was never cancelled, so it carries
    /// on.
    /// </summary>
    public void rewardVideoButton()
    {
        firstTimeAd = true;
        isGameOver = false;
        Controls.SetActive(true);
        gameOverDg.SetActive(false);
        if (timer != null)
        {
            timer.Enabled = false;
        }
        if (levelTime <= 20)
        {
            levelTime += 50;
        }
        Time.timeScale = 1;
    }

    void RewardedVideoFinished()
    {
        Time.timeScale = 1;
    }

    void RewardedVideoSkipped()
    {
    } 

    void RewardedVideoFailed()
    {
    }

    public void homeButton()
    {
        Application.LoadLevel(0);
    }

    public void restartButton()
    {
        Application.LoadLevel(Application.loadedLevel);
    }
    public void resumeButton()
    {
        Time.timeScale = 1;
        firstTimeAd = true;
        controllerDg.SetActive(true);
        Controls.SetActive(true);
        pauseDg.SetActive(false);
        isPause = false;

    }

    public void nextButtonMethod()
    {
        Application.LoadLevel(Application.loadedLevel + 1);
    }

    void dec()
    {
    //for timer

        levelTime -= 1;
        // At zero, the outcome depends on whether cars remain. levelTime keeps falling below 0
        // each second, setting the same flag again.
        if (levelTime <= 0)
        {
            if (no_of_cars > 0)
            {
                isGameOver = true;
            }
            else
            {
                isLevelComplete = true;
            }
        }
    }
}
