/*
 * Game-over screen exposed through a static Instance; SetCompleteText shows an int completion
 * value with a percent sign, so 75 becomes "75%".
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using EnhancedScrollerDemos.GridSelection;
using UnityEngine.UI;
using Dreamteck.Splines;
using DG.Tweening;

public class UIGameOver : MonoBehaviour
{
    public static UIGameOver Instance;
    
    public Text CompleteText;

    private void Awake()
    {
        Instance = this;
    }

    public void SetCompleteText(int percent)
    {
        CompleteText.text = string.Format("{0}%", percent);
    }
}
