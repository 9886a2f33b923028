/*
 * Spins the wheel about its local x axis while turning is on.
 */
using UnityEngine;

/// <summary>
/// 车轮：开车时按车速绕自身 x 轴滚动
/// </summary>
public class CarWheel : MonoBehaviour
{
    //轮子半径
    public float radius = 0.35f;
    bool isTurn;
    float speed;

    public void StartTurn()
    {
        isTurn = true;
    }

    public void StopTurn()
    {
        isTurn = false;
    }

    public void UpdateSpeed(float _speed)
    {
        speed = _speed;
    }

    void Update()
    {
        if (isTurn)
        {
            // Radians per second equal speed / radius; for example, 7 / 0.35 = 20 rad/s, about
            // 1146°/s.
            transform.Rotate(speed / radius * Mathf.Rad2Deg * Time.deltaTime, 0f, 0f);
        }
    }
}
