/*
 * Revive prompt that counts down from totalTime and ends by calling GameController.ReviveCallBack,
 * with true only after a rewarded ad grants its reward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIGameRevive : MonoBehaviour
{

    public static UIGameRevive Instance;

    public float totalTime = 5;

    public Transform reviveBtn;

    public Image countImage;
    public Text countText;

    public GameObject jumpBtn;

    void Awake()
    {
        Instance = this; 
    }


    public void Init(double progress)
    {
        float timeLeft = this.totalTime;
        jumpBtn.SetActive(false);
        // The coroutine is started by name so that the string-based StopCoroutine calls in the
        // click handlers can stop it.
        StartCoroutine("WaitForClose");
        TGAnalyzeEventHelp.AnalyzeEvent("showRevive");
        DOTween.To(()=>timeLeft, x=>timeLeft = x, 0, totalTime).SetTarget(gameObject).SetEase(Ease.Linear).OnUpdate(()=>{
            // Shows the remaining seconds rounded up and shrinks the fill linearly. With totalTime
            // 5 and 3.2 seconds left, the text reads 4 and the fill is 0.64.
            countText.text = ((int)(Mathf.Ceil(timeLeft))).ToString();

            countImage.fillAmount = timeLeft / totalTime;
        }).OnComplete(()=>{
            countText.text = 0.ToString();
        });
    }

    System.Collections.IEnumerator WaitForClose() {
        yield return new WaitForSeconds(2);

        jumpBtn.SetActive(true);

        // The skip button appears after 2 seconds; with totalTime 5, the refusal fires 2 + 4 = 6
        // seconds after Init.
        yield return new WaitForSeconds(totalTime-1);

        GameController.Instance.ReviveCallBack(false);
    }


    public void ReviveBtnClick()
    {

        // The countdown tween has this gameObject as its target, so this kill stops it.
        DOTween.Kill(gameObject);
        StopCoroutine("WaitForClose");

        TJADHelp.ShowIncentWithoutShowNormal((bool ok) => {
            if(ok)
            {
                GameController.Instance.ReviveCallBack(true);
                // A granted reward both revives the player and adds 3 diamonds.
                GameData.Instance.diamondsNum += 3;
                Debug.Log("点击复活按钮 成功 获得X3钻石");
            }
            else
            {
                GameController.Instance.ReviveCallBack(false);
                Debug.Log("点击复活按钮 失败");
            }
        });


    }

    public void JumpBtnClick()
    {

        StopCoroutine("WaitForClose");
        TGAnalyzeEventHelp.AnalyzeEvent("reviveJumpBtn");
        DOTween.Kill(gameObject);
        GameController.Instance.ReviveCallBack(false);
    }

   

}
