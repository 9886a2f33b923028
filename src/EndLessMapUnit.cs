/*
 * Builds one endless-mode road unit: Init lays a +x stretch and a -z stretch with pickups along
 * both, then adds a trigger near the unit's start. When the player car enters it,
 * EndLessMapCreater handles the passed unit and updates the weather. Pickups are children of the
 * unit, so DestroyRoads removes them with it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 无尽模式的一段路：从 startPos 起一段 +x、一段 -z，路中间摆金币（少数是钻石）。
/// 本段开头横着一个触发器，车经过时回收前一段、生成下一段、换天气
/// </summary>
public class EndLessMapUnit : MonoBehaviour
{
    public Vector3 mapEndPos;
    public roadData m_roadData;

    public void Init(int index, Vector3 startPos)
    {
        MapCreater mapCreater = CarGameController.Instance.mapCreater;
        if (index == 0)
        {
            //第一段：清掉剧情/多人模式的路，拐角表从这里重新开始
            mapCreater.DestroyRoads();
        }
        //越往后越快，超出关卡表的路段用最后一行
        m_roadData = Table<roadData>.Find(Mathf.Min(index + 1, Table<roadData>.values.Count));
        transform.position = startPos;
        // Integer Random.Range excludes the top value, so each stretch is 30 to 59 units long.
        Vector3 corner = startPos + Vector3.right * Random.Range(30, 60);
        mapEndPos = corner + Vector3.back * Random.Range(30, 60);
        mapCreater.CreateRoad(transform, startPos, corner);
        mapCreater.CreateRoad(transform, corner, mapEndPos);
        CreateCoins(startPos, corner);
        CreateCoins(corner, mapEndPos);

        BoxCollider trigger = gameObject.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
        trigger.center = new Vector3(MapCreater.RoadWidth * 0.5f + 1f, 1f, 0f);
        trigger.size = new Vector3(1f, 4f, MapCreater.RoadWidth);
    }

    /// <summary>
    /// 沿路中线每 5 米一个，离两头各留一个路宽；coins[0] 金币，coins[1] 钻石
    /// </summary>
    void CreateCoins(Vector3 from, Vector3 to)
    {
        List<GameObject> coins = EndLessMapCreater.Instance.coins;
        Vector3 dir = (to - from).normalized;
        float length = (to - from).magnitude;
        // Example: length 40 and RoadWidth 8 give pickups at 8, 13, 18, 23 and 28; a stretch of
        // twice the road width or shorter gets none.
        for (float d = MapCreater.RoadWidth; d < length - MapCreater.RoadWidth; d += 5f)
        {
            // About one pickup in ten is a diamond.
            GameObject prefab = Random.value < 0.1f ? coins[1] : coins[0];
            Instantiate(prefab, from + dir * d + Vector3.up * 0.5f, Quaternion.identity, transform);
        }
    }

    public void DestroyRoads()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// 换一套场景配色
    /// </summary>
    public void ChangeEnvironment()
    {
        // Picks a number from 1 to the table's row count inclusive.
        CarGameController.Instance.mapCreater.colorHelper.ChangeEnvironment(Random.Range(1, Table<scenecolorData>.values.Count + 1));
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<CarController>() != null)
        {
            EndLessMapCreater.Instance.PassRemoveTrigger(this);
            EndLessMapCreater.Instance.UpdateWeather();
        }
    }
}
