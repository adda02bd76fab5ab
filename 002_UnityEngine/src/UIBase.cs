/*
 * Base for UI views. On Awake it records the object's name as the view name, caches its Canvas and
 * indexes every descendant transform by name, then fills fields marked with UIItemAttribute from
 * that index. Show(true) activates the object and calls Open; Show(false) calls Close, which hides
 * the object now or after a delay and then runs a one-time close callback. Subclasses look up
 * parts by name with GetChildElement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// UI基本类
/// </summary>
public abstract class UIBase : MonoBase
{
    public string ViewName
    {
        get
        {
            return this.viewName;
        }
    }
    /// <summary>
    /// 默认加载的物体缓存
    /// </summary>
    protected string viewName;

    /// <summary>存储物体容器 </summary>
    private Dictionary<string, Transform> objDic = new Dictionary<string, Transform>();

    /// <summary>关闭回调</summary>
    public Action CloseCallBack;

    /// <summary>界面所在的画布</summary>
    [HideInInspector]
    public Canvas Canvas;

    /// <summary>是否是位于之前</summary>
    public bool isMaxLayer;
    
    protected override void Awake()
    {
        this.viewName = this.gameObject.name;
        this.Canvas = this.transform.GetComponent<Canvas>();
        this.InitView();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    protected virtual void InitView()
    {
        // The index must be built before CheckUIItem, which resolves attribute names through it.
        this.CheckObjDic(transform);
        this.CheckUIItem();
    }
    
    protected override void OnEnable()
    {
        base.OnEnable();
        this.OnActive();
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        this.OnDisActive();
    }

    protected virtual void OnActive()
    {

    }

    protected virtual void OnDisActive()
    {

    }
    /// <summary>
    /// 打开
    /// </summary>
    protected virtual void Open(params object[] values) { }
    /// <summary>
    /// 关闭
    /// </summary>
    protected virtual void Close(float time = 0)
    {
        if (time == 0)
        {
            this.OnCloseComplete();
        }
        else
        {
            // Any nonzero time waits that many seconds in a task before hiding; 0 hides at once.
            TaskManager.CreateTask(this.YildClose(time), true);
        } 
    }
    public void Show(bool isShow, float time = 0f, params object[] value)
    {
        if (isShow)
        {
            // Activated before Open, so OnEnable and OnActive have already run (when the parents
            // are active) by the time Open is called.
            this.gameObject.SetActive(isShow);
            this.Open(value);
        }
        else
        { 
            this.Close(time);
        }
    }
    /// <summary>
    /// 检查对象字典
    /// </summary>
    /// <param name="tran"></param>
    protected void CheckObjDic(Transform tran)
    {
        // Keyed by name and including the root itself: with duplicate names, the node visited
        // later in this depth-first walk overwrites the earlier one.
        this.objDic[tran.name] = tran;

        int childCount = tran.childCount;

        if (childCount == 0)
            return;

        for (var i = 0; i < childCount; i++)
        {
            this.CheckObjDic(tran.GetChild(i));
        }
    }

    /// <summary>
    /// 检查属性字典
    /// </summary>
    protected void CheckUIItem()
    {
        try
        {
            // GetFields with these flags leaves out private fields declared in base classes, so
            // only public and protected fields and this type's own private fields are injected.
            FieldInfo[] fis = this.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            foreach (FieldInfo fi in fis)
            {
                UIItemAttribute ca = Attribute.GetCustomAttribute(fi, typeof(UIItemAttribute)) as UIItemAttribute;
                if (ca != null)
                {
                    Type type = fi.FieldType;
                    Component value = this.GetChildElement(ca.ItemName, type);
                    // A name missing from the index sets the field to null.
                    fi.SetValue(this, value);
                }
            }
        }
        catch (Exception e)
        {
            // Any failure is logged and stops the remaining injections, but the view still
            // finishes initializing.
            Debug.LogException(e);
        }
    } 

    public T GetChildElement<T>(string cName) where T : Component
    {
        if (this.objDic.ContainsKey(cName))
        {
            return this.objDic[cName].GetComponent<T>();
        }
        return null;
    }

    protected Component GetChildElement(string cName, Type _type)
    {
        if (this.objDic.ContainsKey(cName))
        {
            return this.objDic[cName].GetComponent(_type);
        }
        return null;
    }

    protected IEnumerator YildClose(float time)
    {
        yield return new WaitForSeconds(time);
        this.OnCloseComplete();
    }

    protected void OnCloseComplete()
    {
        this.gameObject.SetActive(false);
        if (CloseCallBack != null)
        {
            // Cleared after running, so a callback fires at most once per Close call.
            CloseCallBack();
            CloseCallBack = null;
        }
    }
}
