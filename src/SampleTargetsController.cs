/*
 * Displays a smoothed frame rate every frame and lets UI events restart an animation state on
 * either of two Animators.
 */
using UnityEngine;

/// <summary>
/// SampleTargets用のコントローラー
/// </summary>
public class SampleTargetsController : MonoBehaviour
{
    public Animator leftAnim;
    public Animator rightAnim;
    public UnityEngine.UI.Text framerate;

    void Start()
    {

    }

    void Update()
    {

        //FPSを表示
        framerate.text = "FPS: " + Mathf.RoundToInt(1.0f / Time.smoothDeltaTime).ToString();

    }

    /// <summary>
    /// 左だけアニメ
    /// </summary>
    /// <param name="stateName"></param>
    public void PlayLeftAnimation(string stateName)
    {
        // Layer 0 at normalized time 0 restarts the named state from its beginning even if it is
        // already playing.
        leftAnim.Play(stateName, 0, 0.0f);
    }

    /// <summary>
    /// 右だけアニメ
    /// </summary>
    /// <param name="stateName"></param>
    public void PlayRightAnimation(string stateName)
    {
        rightAnim.Play(stateName, 0, 0.0f);
    }

}
