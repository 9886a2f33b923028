/*
 * Rebuilds a ranking panel from GameController's rank list, pairing child i of this transform with
 * list entry i and writing name and position. The panel's scale is tweened with DOTween, and a
 * highlight border is shown only for the entry of type Player. The static Instance points to the
 * most recently awakened UIRank.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIRank : MonoBehaviour
{
    public static UIRank Instance;

    void Awake()
    {
        Instance = this;
    }

    public void RefreshRankItem()
    {
        transform.DOScale(0, 0.01f);
        transform.DOScale(1.6f, 0.3f);
        // Assumes the rank list holds at least as many entries as the panel has children.
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).GetComponent<UIRankItem>().TextName.text = GameController.Instance.NPCAndPlayerRankList[i].PlayerName;
            // Position is 1-based, so the first child shows rank 1.
            transform.GetChild(i).GetComponent<UIRankItem>().TextSort.text = string.Format("第{0}名", i + 1);
            if (GameController.Instance.NPCAndPlayerRankList[i].PlayerTypeEnum == PlayerTypeEnum.Player)
            {
                // The row Animator is disabled for every entry; only the border visibility depends
                // on whether the entry is the player.
                transform.GetChild(i).GetComponent<Animator>().enabled = false;
                // The border object is optional, so rows without one are left unchanged.
                if (transform.GetChild(i).GetComponent<UIRankItem>().OutImage != null)
                {
                    transform.GetChild(i).GetComponent<UIRankItem>().OutImage.SetActive(true);
                }
            }
            else
            {
                transform.GetChild(i).GetComponent<Animator>().enabled = false;
                if (transform.GetChild(i).GetComponent<UIRankItem>().OutImage != null)
                {
                    transform.GetChild(i).GetComponent<UIRankItem>().OutImage.SetActive(false);
                }
            }


        }


    }
}
