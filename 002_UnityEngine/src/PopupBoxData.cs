using System;
using UnityEngine;

/// <summary>
/// 弹窗配置数据
/// </summary>
public struct PopupBoxData
{
    /// <summary>
    /// 代开弹窗类型
    /// </summary>
    public PopupBoxType PopupBoxType;

    /// <summary>
    /// 标题文本
    /// </summary>
    public string title;

    /// <summary>
    /// 信息文本
    /// </summary>
    public string info;

    /// <summary>
    /// 计数文本
    /// </summary>
    public double num;
    
    /// <summary>
    /// 是否为原始的图片
    /// </summary>
    public bool isRawIcon;

    /// <summary>
    /// 原始的图片(非必要)
    /// </summary>
    public Texture rawIcon;

    /// <summary>
    /// 展示Icon(非必要)
    /// </summary>
    public Sprite icon;
    
    /// <summary>
    /// 展示IconName(非必要)
    /// </summary>
    public string iconName;

    /// <summary>
    /// 是按钮文本
    /// </summary>
    public string btnYesText;

    /// <summary>
    /// 否按钮文本
    /// </summary>
    public string btnNoText;

    /// <summary>
    /// 是按钮点击委托
    /// </summary>
    public Action btnYesEvent;

    /// <summary>
    /// 否按钮点击委托
    /// </summary>
    public Action btnNoEvent;
}
