/*
 * In-race HUD. InitGrogress supplies the start and finish points, the player's car and the game
 * mode, which the rest of the panel reads. OnEnter starts a 3-2-1 countdown coroutine. When it
 * ends, the mode's map creator starts the car and isGameStart lets Update refresh the progress
 * text each frame, while isTimer makes Update add delta time to the controller's GameTimer. Story
 * and Multiplayer show the percent of the route covered; other modes show distance, kept in
 * roadLength for the result screen. DisplayContinuePanel gives the player three seconds to finish
 * a rewarded ad before the game ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class  GamePanel:BasePanel
{
   
    CarGameController gameController;
    /// <summary>
    /// Fetches CarGameController.Instance on first use and caches it.
    /// </summary>
    public CarGameController GameContrl
    {
        get
        {
            if(gameController==null)
            {
                gameController = CarGameController.Instance;
            }
            return gameController;
        }
    }

    public Text TimerTxt;

    public GameObject continuePanel;
    public Image continueTimerImg;
    public Text continueTimerTxt;
    public Button continueBtn;
    public Button NoContinue;

    /// <summary>
    /// Set by a finished continue ad and read when the continue countdown ends.
    /// </summary>
    bool isContinue;
    bool isContinueTimer;
    bool isTimer;

    void Awake()
    {
    }

    public override void OnEnter()
    {
        base.OnEnter();
        SoundControl.Instance.StopBG();
        gameObject.SetActive(true);
        StartTimer();
        isTimer = true;
        grogressTxt.text = "";
        MrAdManager.LevelStart("level"+ GameData.Instance.currentLevelID.ToString());
        // The banner is skipped for the channel named by Channel_haoyouyou.
        if(TJApp.channel != Channel_haoyouyou)
        {
            TJADHelp.ShowDownBanner();
        }
    }

    public override void OnExit()
    {
        base.OnExit();
        gameObject.SetActive(false);
        continuePanel.SetActive(false);
        isTimer = false;
        isGameStart = false;
        grogressTxt.text = "";
        MrAdManager.Instance.CloseBanner();
    }
     const string Channel_haoyouyou = "haoyou";
    #region 游戏进度信息
    public Text grogressTxt;

    public Vector3 startPos;
    public Vector3 finishPos;
    public Transform carTrans;
    Vector3 carDeltaPos;//自己的车车与起始点的差

    /// <summary>
    /// Sum of the X and Z gaps between start and finish, set when the countdown ends, and only in
    /// Story and Multiplayer.
    /// </summary>
    float totalGrogress;

    private void Update()
    {
        if(isTimer)
        {
            GameTimer();
        }
        
        if(isGameStart)
        {
            GameProgress();
        }
    }
    bool isGameStart;
    void GameProgress()
    {
        carDeltaPos = carTrans.position - startPos;
        if(gameModel ==GameModel.Story ||gameModel== GameModel.Multiplayer)
        {
            // Progress is the X plus Z distance from the start divided by totalGrogress. With
            // start (0,0,0) and finish (30,0,40) the total is 70, and a car at (15,0,20) gives
            // 35/70, shown as "50%". The clamp holds the value at 100% past the finish.
            grogressTxt.text = (Mathf.Clamp((Mathf.Abs(carDeltaPos.x)+ Mathf.Abs(carDeltaPos.z))
            / totalGrogress, 0, 1) * 100).ToString("f0") + "%";
        }
        else
        {
            grogressTxt.text = NumToString(Mathf.Abs(carDeltaPos.x) + Mathf.Abs(carDeltaPos.z));
        }


    }
    public float roadLength;
    /// <summary>
    /// Also stores the raw distance in roadLength, which ClgResultPanel.ChallengeEnd reads.
    /// </summary>
    string NumToString(float roadlength)
    {
        roadLength = roadlength;
       return MyExtension.DistanceToString(roadlength);
    }

    void GameTimer()
    {
        // Uses scaled delta time, so the clock stops while Time.timeScale is 0.
        GameContrl.GameTimer += Time.deltaTime;
    }

    #endregion

    #region 计时器
    public void InitGrogress(Vector3 startpos,Vector3 finishpos,Transform car, GameModel gamemodel )
    {
        grogressTxt.text = "";
        startPos = startpos;
        finishPos = finishpos;
        carTrans = car;
        gameModel = gamemodel;
    }

    public void StartTimer()
    {
        StartCoroutine(Timer());
    }

    private GameModel gameModel;

    /// <summary>
    /// Three ticks of 0.8 seconds of scaled time start the race about 2.4 seconds after entry.
    /// </summary>
    IEnumerator Timer()
    {
        TimerTxt.transform.localScale = Vector3.one;
        for (int i=3;i>0;i--)
        {
            TimerAnim(i.ToString());

            yield return new WaitForSeconds(0.8f);
        }

        TimerTxt.enabled = false;

        //开始游戏
        if (gameModel == GameModel.Story)
        {
            CarGameController.Instance.mapCreater.SureCarStart();
            if (TJApp.channel != Channel_haoyouyou)
            {
                MrAdManager.Instance.ShowBanner();
            }
            isGameStart = true;

            Vector3 delta = finishPos - startPos;
            totalGrogress = Mathf.Abs(delta.x) + Mathf.Abs(delta.z);
        }
        else if (gameModel == GameModel.Multiplayer)
        {
            CarGameController.Instance.mapCreater.MultiSureStart();
            if (TJApp.channel != Channel_haoyouyou)
            {
                MrAdManager.Instance.ShowBanner();
            }
            isGameStart = true;

            Vector3 delta = finishPos - startPos;
            totalGrogress = Mathf.Abs(delta.x) + Mathf.Abs(delta.z);
        }
        else
        {
            EndLessMapCreater.Instance.SureCarStart();
            isGameStart = true;
        }
    }

    void TimerAnim(string time)
    {
        SoundControl.Instance.PlaySound("Start01");
        if(!TimerTxt.enabled)
        {
            TimerTxt.enabled = true;
        }
        TimerTxt.text = time;

        // Pulses each digit to 1.3 times its size over 0.17 seconds, then back to 1.
        TimerTxt.transform.DOScale(1.3f, 0.17f)
                    .OnComplete(() =>
                    {
                        TimerTxt.transform.DOScale(1f, 0.17f);
                    });
    }
    #endregion

    #region 继续游戏
    public void DisplayContinuePanel()
    {
        isContinueTimer = true;
        isContinue = false;
        continuePanel.SetActive(true);
        // Started by name so that ContinueBtnClick can stop this same coroutine with
        // StopCoroutine("ContinueTimer").
        StartCoroutine("ContinueTimer");
    }

    IEnumerator ContinueTimer()
    {
        isGameStart = false;
        grogressTxt.text = "";
        continueTimerImg.fillAmount = 1;
        // The fill drains over 3 seconds, matching the three 1-second waits below.
        continueTimerImg.DOFillAmount(0, 3).SetEase(Ease.Linear);
        for (int i=3;i>0;i--)
        {
            ContinueTimerAnim(i.ToString());

            yield return new WaitForSeconds(1);
        }

        // If no ad has finished by the end of the count, the HUD closes and the game ends.
        if (!isContinue)
        {
            isContinueTimer = false;
            OnExit();
            CarGameController.Instance.GameOver();
        }
    }

    void ContinueTimerAnim(string time)
    {
        if(!continueTimerTxt.enabled)
        {
            continueTimerTxt.enabled = true;
        }
        continueTimerTxt.text = time;
    }
    public void ContinueBtnClick()
    {
        Debug.Log("继续游戏按钮");
        // Freezing time also holds the continue countdown, since WaitForSeconds uses scaled time.
        // The second callback passed to ShowIncent sets timeScale back to 1.
        Time.timeScale = 0;
        MrAdManager.Instance.ShowIncent(() =>
        {
            // Stops the running countdown, so it cannot end a later continue offer early.
            StopCoroutine("ContinueTimer");
            isContinue = true;
            CarGameController.Instance.mapCreater.ContinueGame();
            Debug.Log("继续游戏");
            continuePanel.gameObject.SetActive(false);
            MrAdManager.Event("restart");
        },()=>
        {
            Time.timeScale = 1;
        }
        ,false);
    }
    #endregion
}
