/*
 * Measures frames per second and, once the rate has stayed on one side of minFPS for timeOut
 * seconds, steps the render scale down or up by scaleIncrement through the RenderTargetScaler,
 * clamped to minResolutionScale and maxResolutionScale. Each Update first refreshes the measured
 * rate with UpdateTick, then uses the status and timer to pick SubSize or AddSize. Start sets the
 * target frame rate to maxFPS and starts the timer.
 */
using System;
using UnityEngine;

/// <summary>
///  自动调整分辨率
/// </summary>
public class LowResolution : MonoBehaviour
{
    /// <summary>
    /// 原始分辨率宽
    /// </summary>
    private int originX;
    /// <summary>
    /// 原始分辨率高
    /// </summary>
    private int originY;

    /// <summary>
    /// 分辨率最大缩放倍数
    /// </summary>
    public float maxResolutionScale = 1f;

    /// <summary>
    /// 分辨率最小缩放倍数
    /// </summary>
    public float minResolutionScale = 0.5f;

    /// <summary>
    /// 分辨率每次调节缩放值
    /// </summary>
    public float scaleIncrement = 0.2f;

    /// <summary>
    /// 最小帧率
    /// </summary>
    public int minFPS = 25;

    /// <summary>
    /// 最大帧率
    /// </summary>
    public int maxFPS = 60;

    /// <summary>
    /// 分辨率缩放设置
    /// </summary>
    public RenderTargetScaler _Scaler;

    private float nowScale = 1f;
    private float oldScale = 1f;

    /// <summary>
    /// 分辨率更新时间
    /// </summary>
    public float timeOut = 6f;

    /// <summary>
    /// 是否显示FPS
    /// </summary>
    public bool isShowFPS=false;

    void Start()
    {
        Application.targetFrameRate = maxFPS;
        originX = Screen.width;
        originY = Screen.height;

        tempTime = Time.time;
    }

    //判断状态 0 啥都不做  1 降 2 升
    private float tempTime;
    private Status _status = Status.None;

    // Update is called once per frame
    void Update()
    {
        UpdateTick();
        // Until the first one-second sample, mLastFps is 0, so the Sub branch runs first; a sample
        // of minFPS or more switches the status and restarts the timer.
        if (mLastFps < minFPS)//低于25降低分辨率
        {
            // The timer restarts only when the direction changes, so each step needs timeOut
            // seconds of readings on one side; with the defaults, going down from 1 takes three
            // steps, to 0.8, 0.6 and then 0.5 by the clamp.
            if (_status != Status.Sub)
            {
                tempTime = Time.time;
                _status = Status.Sub;
            }
            if (Time.time - tempTime >= timeOut)
            {
                SubSize();
                tempTime = Time.time;
            }

            
        }
        else if (mLastFps >= minFPS)
        {
            if (_status != Status.Add)
            {
                tempTime = Time.time;
                _status = Status.Add;
            }
            if (Time.time - tempTime >= timeOut)
            {
                AddSize();
                tempTime = Time.time;
            }
        }
        else
        {
            tempTime = Time.time;
        }
    }

    /// <summary>
    /// 调低分辨率
    /// </summary>
    public void SubSize()
    {
        // Once at the minimum, nowScale equals oldScale and Setup is skipped, so no render texture
        // is rebuilt.
        nowScale = Mathf.Max(this.minResolutionScale, nowScale - this.scaleIncrement);
        if (nowScale != oldScale)
        {
            _Scaler.Setup(nowScale);
            oldScale = nowScale;
        }
    }

    /// <summary>
    /// 调高分辨率
    /// </summary>
    public void AddSize()
    {
        // nowScale starts at 1, the default maximum, so AddSize changes nothing until a decrease
        // has happened.
        nowScale = Mathf.Min(this.maxResolutionScale, nowScale + this.scaleIncrement);
        if (nowScale != oldScale)
        {
            _Scaler.Setup(nowScale);
            oldScale = nowScale;
        }

    }

    void OnGUI()
    {
        if (isShowFPS)
        {
            GUIStyle style = new GUIStyle();
            style.normal.textColor = Color.red;
            style.fixedWidth = 10;
            style.fixedHeight = 10;
            GUILayout.Label(string.Format("fps:{0}", mLastFps), style);
        }
    }

    private long mFrameCount;
    private long mLastFrameTime;
    /// <summary>
    /// Static, so every instance reads and writes one shared rate.
    /// </summary>
    private static long mLastFps = 0;
    /// <summary>
    /// 计算FPS
    /// </summary>
    private void UpdateTick()
    {
        mFrameCount += 1;
        long current = TickToMilliSec(DateTime.Now.Ticks);
        if (mLastFrameTime == 0)
        {
            mLastFrameTime = TickToMilliSec(DateTime.Now.Ticks);
        }
        if (current - mLastFrameTime >= 1000)
        {
            // Frames counted over at least 1000 wall-clock milliseconds are divided by the elapsed
            // seconds, e.g. 58 frames in 1160 ms give 50.
            mLastFps = (long)(mFrameCount * 1.0f / ((current - mLastFrameTime) / 1000.0f));
            mFrameCount = 0;
            mLastFrameTime = current;
        }
    }

    private static long TickToMilliSec(long tick)
    {
        // DateTime ticks are 100 nanoseconds, so 10,000 make one millisecond.
        return tick / 10000;
    }

    private enum Status
    {
        None,
        Sub,
        Add,
    }
}
