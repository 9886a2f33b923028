/*
 * Snaps to target plus offset on Init, then eases there each frame; its rotation is set only by
 * Init.
 */
using UnityEngine;

/// <summary>
/// 赛车相机：保持 offset 跟随小车
/// </summary>
public class GameCameraFllow : MonoBehaviour
{
    public Transform target;
    public Vector3 offset = new Vector3(-10f, 20f, 10f);
    public float followSpeed = 5f;

    /// <summary>
    /// 比赛开始时直接跳到车的上方并看向它
    /// </summary>
    public void Init()
    {
        transform.position = target.position + offset;
        transform.LookAt(target);
    }

    void LateUpdate()
    {
        // At 60 fps this closes about 8% of the gap per frame.
        transform.position = Vector3.Lerp(transform.position, target.position + offset, followSpeed * Time.deltaTime);
    }
}
