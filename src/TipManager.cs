/*
 * Shows floating text tips. ShowText clones the tip template with the given text under this
 * object. It tweens the clone to local y = 100 over one second and destroys it when done. The
 * static ins is set only in Start.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TipManager : MonoBehaviour
{
    public GameObject tipManeger;
    public static TipManager ins;

    void Start()
    {
        ins = this;
    }

    public void ShowText(string text)
    {
        GameObject tipObj=Instantiate(tipManeger);

        tipObj.GetComponentInChildren<Text>().text = text;
        tipObj.transform.SetParent(this.transform, false);
        tipObj.transform.DOLocalMoveY(100, 1).OnComplete(() =>
        {
            Destroy(tipObj);
        });
        tipObj.SetActive(true);
    }

    void Update()
    {
    }
}
