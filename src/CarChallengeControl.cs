/*
 * Switches weather effects and day/night lighting for one car: UpdateWeather sets the sun
 * intensity and the car's lights, and isNight keeps the last state so SetLightState can flip it.
 */
using UnityEngine;

/// <summary>
/// 天气与昼夜：weatherObjs 下标即 WeatherType（雨、雪、雾等特效物体），夜晚调暗太阳光并打开车灯
/// </summary>
public class CarChallengeControl : MonoBehaviour
{
    public CarControllerAI car;
    public Light sunLight;
    public GameObject[] weatherObjs;
    bool isNight;

    /// <summary>
    /// 切换白天夜晚
    /// </summary>
    public void SetLightState()
    {
        UpdateWeather(isNight ? 0 : 1, false);
    }

    /// <summary>
    /// 换天气：只显示该天气的特效，夜晚同时天黑
    /// </summary>
    public void ChangeWeather(WeatherType type)
    {
        for (int i = 0; i < weatherObjs.Length; i++)
        {
            // Only the element whose index equals the enum value stays on; weathers other than
            // night leave the light state as it was.
            weatherObjs[i].SetActive(i == (int)type);
        }
        if (type == WeatherType.night)
        {
            UpdateWeather(1, true);
        }
    }

    /// <summary>
    /// 昼夜：lightState 0 白天，1 夜晚；isAnim 时车灯 1 秒后才开关
    /// </summary>
    public void UpdateWeather(int lightState, bool isAnim)
    {
        isNight = lightState == 1;
        sunLight.intensity = isNight ? 0.2f : 1f;
        if (isAnim)
        {
            car.SetLightStateByAnim(isNight);
        }
        else
        {
            car.SetLightStateNoAnim(isNight);
        }
    }
}
