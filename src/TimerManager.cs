/*
 * Keeps named repeating callbacks in one dictionary on a singleton component. The component is
 * created on the first AddTimerRepeat and kept across scene loads. Update advances every timer by
 * scaled frame time and fires the ones that are due, and Destroy removes a key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 按 key 管理的重复计时器，由一个隐藏的 GameObject 每帧驱动（游戏时间）
/// </summary>
public class TimerManager : MonoBehaviour
{
    class Timer
    {
        public float interval;
        public float time;
        public Action<object[]> callback;
    }

    static TimerManager _instance;
    static TimerManager Instance
    {
        get
        {
            // Unity's == also treats a destroyed component as null, so a new one is built if the
            // old object was destroyed.
            if (_instance == null)
            {
                GameObject go = new GameObject("TimerManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<TimerManager>();
            }
            return _instance;
        }
    }

    Dictionary<string, Timer> timers = new Dictionary<string, Timer>();

    /// <summary>
    /// 每隔 seconds 秒调用一次 callback，同 key 的旧计时器被替换
    /// </summary>
    public static void AddTimerRepeat(string key, float seconds, Action<object[]> callback)
    {
        Instance.timers[key] = new Timer() { interval = seconds, callback = callback };
    }

    public static void Destroy(string key)
    {
        if (_instance != null)
        {
            _instance.timers.Remove(key);
        }
    }

    void Update()
    {
        // This loops over a copy of the keys because callbacks may add, replace or remove timers
        // during the pass.
        foreach (string key in new List<string>(timers.Keys))
        {
            Timer timer = timers.TryGetValue(key);
            if (timer == null)
            {
                continue;
            }
            timer.time += Time.deltaTime;
            // A timer fires at most once per frame and carries the excess: with interval 0.5, a
            // 1.2 s frame fires once and leaves 0.7.
            if (timer.time >= timer.interval)
            {
                timer.time -= timer.interval;
                timer.callback(null);
            }
        }
    }
}
