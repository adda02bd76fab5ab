/*
 * Creates, caches and shows UI views. Each view is loaded from resources, instantiated, parented
 * under a UI root and reset to unit scale and zero position. It is then cached by type name or
 * view name, so later Open, Close and GetView calls reuse the same instance. Open shows a view,
 * loading it first if needed; Close hides it with an optional delay and callback. The UI root and
 * camera come from outside through the setters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Threading.Tasks;

/// <summary>
/// UI管理器
/// </summary>
public class UIManager : SingleBase<UIManager>
{
    private Dictionary<string, UIBase> dicView = new Dictionary<string, UIBase>();
    /// <summary>
    /// Only LoadView adds to this list, and GetMaxOrder scans it, so views created by
    /// GetView(string) are not considered there.
    /// </summary>
    private List<UIBase> listView = new List<UIBase>();

    private RectTransform uiRoot = null;            //UI根对象
    private Camera uiCamera = null;                 //UI摄像机
    private int baseOrder;
    public RectTransform UIRoot
    {
        get
        {
            return this.uiRoot;
        }
    }

    /// <summary>
    /// UI摄像机
    /// </summary>
    public Camera UiCamera
    {
        get
        {
            return this.uiCamera;
        }
    }

    /// <summary>
    /// 设置UI的根对象
    /// </summary>
    /// <param name="root"></param>
    public void SetUIRoot(RectTransform root)
    {
        this.uiRoot = root;
    }

    /// <summary>
    /// 设置UI摄像机
    /// </summary>
    /// <param name="camera"></param>
    public void SetUICamera(Camera camera)
    {
        this.uiCamera = camera;
    }
    
    /// <summary> 打开一个界面 </summary>
    public async Task<T> Open<T>(params object[] values) where T : UIBase
    {
        T view = GetView<T>();
        if (view == null)
        {
            // The first open loads under GameApp's UIRoot rather than the root set through
            // SetUIRoot.
            view = await LoadView<T>(SingletonMono<GameApp>.Instance.UIRoot);
        } 
        view.Show(true, 0, values);
        return view;
    }

    /// <summary> 关闭一个界面 </summary>
    public void Close<T>(Action CallBack = null, float time = 0) where T : UIBase
    {
        T view =  GetView<T>();
        if (view == null)
        {
            return;
        }
        // Replaces any earlier callback, with null when none is passed.
        view.CloseCallBack = CallBack;
        view.Show(false, time);
    }

    /// <summary> 获取一个界面实例类</summary>
    public T GetView<T>() where T : UIBase
    { 
        // The cache key is the type's full name, the same key LoadView stores under.
        string viewName = typeof(T).ToString(); 
        if (this.dicView.ContainsKey(viewName))
            return this.dicView[viewName] as T;
        return null;
    }

    /// <summary> 通过界面名获得一个界面实例类</summary>
    public async Task<UIBase> GetView(string viewName)
    {
        UIBase view = null;
        if (!this.dicView.TryGetValue(viewName, out view))
        {
            // Only reached on a cache miss; the new view is cached under the given name but not
            // added to listView.
            view = UnityEngine.Object.Instantiate(await ResourcesManager.GetViewTran(viewName, true)).GetComponent<UIBase>();
            //把界面设置到UI对象上
            view.transform.SetParent(SingletonMono<GameApp>.Instance.UIRoot);
            view.transform.localScale = Vector3.one;
            view.transform.localPosition = Vector3.zero;
            RectTransform rectTransform = view.GetComponent<RectTransform>();
            rectTransform.localPosition = Vector3.zero;
            rectTransform.sizeDelta = Vector2.zero;

            //缓存界面
            this.dicView[viewName] = view;
        }  
        return view;
    }

    /// <summary>获取界面对象</summary>
    public UIBase GetViewInstance(string viewName)
    {
        UIBase view = null;
        this.dicView.TryGetValue(viewName, out view);
        return view;
    }

    /// <summary> 加载一个界面返回一个界面实例 </summary>
    public async Task<T> LoadView<T>(Transform parent = null, bool isZero = true) where T : UIBase
    { 
        string viewName = typeof(T).ToString();
        T view = null;
        try
        {
            view = UnityEngine.Object.Instantiate(await ResourcesManager.GetView<T>(true));
        }
        catch (Exception e)
        {
            // Load or instantiate failures are rethrown with the name of the type that was not
            // found.
            throw new Exception("找不到资源文件错误！！！资源名：" + typeof(T).ToString() + e.ToString());
        }

        if (view.Canvas != null)
            view.Canvas.worldCamera = this.UiCamera;

        //把界面设置到UI对象上
        if (parent == null)
        {
            view.transform.SetParent(this.UIRoot);
        }
        else
        {
            view.transform.SetParent(parent);
        }
        view.transform.localScale = Vector3.one;
        view.transform.localPosition = Vector3.zero;
        RectTransform rectTransform = view.GetComponent<RectTransform>();
        rectTransform.localPosition = Vector3.zero;
        // With isZero, a sizeDelta of zero makes a rect with stretched anchors exactly fill its
        // parent; false keeps the prefab's size.
        if (isZero)
            rectTransform.sizeDelta = Vector2.zero;

        //缓存界面
        this.dicView[viewName] = view;
        // Loading the same type again replaces the cached entry, but listView keeps both
        // instances.
        this.listView.Add(view);

        return view;
    }

    /// <summary>
    /// Returns the highest sortingOrder above baseOrder among active views that have a Canvas,
    /// together with that view; on a tie, the first one found is kept. Example: with baseOrder 0,
    /// active views at 5 and 7 and an inactive one at 9 give 7. If none is above baseOrder, it
    /// returns baseOrder and null.
    /// </summary>
    private int GetMaxOrder(out UIBase view)
    {
        int order = baseOrder;
        view = null;
        for (var i = 0; i < this.listView.Count; i++)
        {
            if (this.listView[i].Canvas == null)
                continue;

            if (this.listView[i].gameObject.activeSelf &&
                this.listView[i].Canvas.sortingOrder > order)
            {
                order = this.listView[i].Canvas.sortingOrder;
                view = this.listView[i];
            }
        }
        return order;
    }
}
