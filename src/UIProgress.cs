/*
 * Positions two markers along a progress bar every frame and moves a crown to whichever character
 * currently leads. The player arrow follows the slider value, and the leader marker follows the
 * first entry of GameController's rank list. Both markers interpolate x between StartPoint and
 * EndPoint and keep their own y and z.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIProgress : MonoBehaviour
{

    [Header("进度条开始的位置")]
    public GameObject StartPoint;
    [Header("进度条结束的位置")]
    public GameObject EndPoint;
    [Header("当前标记玩家进度位置")]
    public GameObject Arrow;
    [Header("游戏进行进度条")]
    public Slider SliderProgress;
    [Header("第一名玩家的进度位置")]
    public GameObject FirstPlayer;

    [Header("第一名玩家的Transfrom")]
    public Transform FirstTransfrom;


    // Start is called before the first frame update
    void Start()
    {
       
    }

    void FixedUpdate()
    {
    }


    void Update()
    {
        // With start x -200, end x 200 and a slider value of 0.25, the arrow lands at x -100.
        Vector3 mPointArrow = (EndPoint.transform.localPosition - StartPoint.transform.localPosition) * SliderProgress.value + StartPoint.transform.localPosition;
        Arrow.transform.localPosition = new Vector3(mPointArrow.x, Arrow.transform.localPosition.y, Arrow.transform.localPosition.z);

        //计算第一名玩家的进度位置

        if (GameController.Instance.NPCAndPlayerRankList != null && GameController.Instance.NPCAndPlayerRankList.Count > 0)
        {
            Vector3 mPointFirst = (EndPoint.transform.localPosition - StartPoint.transform.localPosition) * (float)GameController.Instance.NPCAndPlayerRankList[0].PlayerPercent + StartPoint.transform.localPosition;
            FirstPlayer.transform.localPosition = new Vector3(mPointFirst.x, FirstPlayer.transform.localPosition.y, FirstPlayer.transform.localPosition.z);
            //判断第一名是否变动
            if (FirstTransfrom != GameController.Instance.NPCAndPlayerRankList[0].PlayerTransform)
            {
                //上一名是第一
                if (FirstTransfrom != null)
                {
                    // The path Skin, first child, first child, Character_Pelvis decides how the
                    // crown is toggled. If that object is found, it is toggled itself; otherwise
                    // the Crown of the CrownShow on Skin's first child is toggled.
                    if (FirstTransfrom.Find("Skin").GetChild(0).GetChild(0).Find("Character_Pelvis") != null)
                    {
                        FirstTransfrom.Find("Skin").GetChild(0).GetChild(0).Find("Character_Pelvis").gameObject.SetActive(false);
                    }
                    else
                    {
                        FirstTransfrom.Find("Skin").GetChild(0).GetComponent<CrownShow>().Crown.gameObject.SetActive(false);
                    }
                }



                // FirstTransfrom caches the current leader, so the crown switches only when the
                // first rank entry changes; it is null until the first switch.
                FirstTransfrom = GameController.Instance.NPCAndPlayerRankList[0].PlayerTransform;

                if (FirstTransfrom.Find("Skin").GetChild(0).GetChild(0).Find("Character_Pelvis") != null)
                {
                    FirstTransfrom.Find("Skin").GetChild(0).GetChild(0).Find("Character_Pelvis").gameObject.SetActive(true);
                }
                else
                {
                    FirstTransfrom.Find("Skin").GetChild(0).GetComponent<CrownShow>().Crown.gameObject.SetActive(true);
                }



            }
        }


        

        
    }
}
