using UnityEngine;

/// <summary>
/// 终点标记：挂在赛道最后一块路面上，车撞上它就冲线（CarControllerAI.OnCollisionEnter）
/// </summary>
public class EndPoint : MonoBehaviour
{
}
