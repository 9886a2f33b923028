using UnityEngine;

/// <summary>
/// 玩家的车：和电脑车同样的行驶、漂移、飞起、落地、掉落死亡、冲线，
/// 只是弯道不自动转：点一下屏幕就漂移转向下一个方向（+x 时右转到 -z，-z 时左转到 +x）
/// </summary>
public class CarController : CarControllerAI
{
    //代替 CarControllerAI.FixedUpdate：只行驶，不按拐角自动转弯
    void FixedUpdate()
    {
        CarDrift(Time.deltaTime);
    }

    //点击放在 LateUpdate：Update 仍由 CarControllerAI 处理调试键
    void LateUpdate()
    {
        if (Input.GetMouseButtonDown(0))
        {
            //stateTargetAngle 180 表示上一次是右转（正朝 -z）
            if (stateTargetAngle == 180f)
            {
                TurnLeftAI();
            }
            else
            {
                TurnRightAI();
            }
        }
    }

    /// <summary>
    /// 无尽模式准备：速度由当前路段的 roadData 决定
    /// </summary>
    public void InfiniteGameReady(roadData data)
    {
        gameModel = GameModel.Infinite;
        mapCreater = CarGameController.Instance.mapCreater;
        carItem = Table<CarItem>.Find(CarGameController.Instance.currentCarId);
        rigid.velocity = Vector3.zero;
        GameReady();
        roadMaxSpeed = data.speedmax;
    }
}
