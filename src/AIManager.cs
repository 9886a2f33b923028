/*
 * Sets up the AI racers from this object's children, each a SplineFollower whose first child holds
 * an AIController. InitializeAIs rebuilds aIControllers and NpcNameList, assigns the shared
 * spline, staggers start percents and sets names and base speeds; ReleaseAIs starts every racer,
 * and Reset reskins and parks them before initializing again. Instance is set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using Dreamteck.Splines;

public class AIManager : MonoBehaviour
{
    [Header(" AI Management ")]
    public double initialPercent;
    public double percentStep;
    public Color[] aiNamesColors;
    public SplineComputer splineComputer;
    [Header("游戏过程中NPC的名字")]
    [SerializeField]
    public List<string> NpcNameList;
    public List<AIController> aIControllers;
    public static AIManager Instance;
    public Sprite[] Country;
    private void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        this.InitializeAIs();
    }
    void Update()
    {

    }

    public void InitializeAIs()
    {
        // The name list is indexed by child, so it needs at least childCount entries; the second
        // argument uses integer division, e.g. 25 children give 2.
        List<string> names=NameCreater.GetName(this.transform.childCount, this.transform.childCount / 10);

        this.aIControllers.Clear();
        NpcNameList.Clear();
        for (int i = 0; i < this.transform.childCount; i++)
        {
            SplineFollower follower = this.transform.GetChild(i).GetComponent<SplineFollower>();
            follower.computer = this.splineComputer;
            follower.SetPercent(this.initialPercent + i * this.percentStep);
            AIController aiController = follower.transform.GetChild(0).GetComponent<AIController>();   
            this.aIControllers.Add(follower.transform.GetChild(0).GetComponent<AIController>());
            aiController.nameText.text = names[i];
            aiController.Effect.SetActive(false);
            // The integer overload excludes the upper bound, so this is 10 every time.
            aiController.normalSpeed = Random.Range(10, 11);
            aiController.propQuickSpeed = 20;
            aiController.propSlowSpeed = 8;
            NpcNameList.Add(aiController.nameText.text);          
        }
    }

    public void ReleaseAIs()
    {
        for (int i = 0; i < this.aIControllers.Count; i++)
        {
            this.aIControllers[i].SetFollow(true);
        }
    }

    public void Reset()
    {
        for (int i = 0; i < this.aIControllers.Count; i++)
        {
            this.aIControllers[i].SetSkin(GameController.Instance.GetAISKin());
            // Integer indices 0 to 6, so Country needs at least seven sprites.
            this.aIControllers[i].CountryImage.sprite = Country[Random.Range(0, 7)];
            this.aIControllers[i].gameObject.SetActive(true);
            // SetSkin comes before ResetAI because ResetAI plays the animator that SetSkin
            // creates.
            this.aIControllers[i].ResetAI();
            this.aIControllers[i].SetFollow(false);
        }
        this.InitializeAIs();
    }
}
