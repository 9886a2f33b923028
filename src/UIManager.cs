/*
 * UI管理类脚本
 * Date : 2020/12/16
 * FEATURES: UI基础管理
 */
using System.Collections.Generic;
using UnityEngine;

public class UIManager
{

    private static UIManager _instance;

    /// <summary>
    /// 单例
    /// </summary>
    public static UIManager Instance
    {
        // Lazy singleton created on first access; it is a plain class, not a component, so it
        // lives outside any scene.
        get
        {
            if (_instance == null)
            {
                _instance = new UIManager();
            }
            return _instance;
        }
    }

    //Canvas对象
    Transform canvasTransform;
    //父元素的容器
    Transform CanvasTransform
    {
        // Found once by hierarchy path and cached. Unity's == null override treats a destroyed
        // Transform as null, so it is looked up again after the canvas is destroyed.
        get
        {
            //获取Canvas子对象的位置
            if (canvasTransform == null)
                canvasTransform = GameObject.Find("Canvas/Panel").transform;
            return canvasTransform;
        }
    }

    //缓存Panel 字典
    Dictionary<PanelType, BasePanel> panelDic;
    /// <summary>
    /// Resource path of each panel prefab, keyed by type.
    /// </summary>
    Dictionary<PanelType, string> panelPath;

    public UIManager()
    {
        panelPath = new Dictionary<PanelType, string>();
        // Each PanelType value maps to "UI/" plus its name, e.g. MainPanel gives "UI/MainPanel",
        // so the prefab must sit at that path under a Resources folder.
        foreach (var type in System.Enum.GetValues(typeof(PanelType)))
        {
            panelPath.Add((PanelType)type, "UI/" + type.ToString());
        }
    }

    /// <summary>
    /// 查看场景 界面面板是否已开启 若已开启返回true
    /// </summary>
    /// <param name="paneltype"></param>
    /// <returns></returns>
    public bool IsGetPanel(PanelType paneltype)
    {
        // True once GetPanel has created the panel, whether or not it is currently shown.
        if (panelDic == null)
        {
            return false;
        }
        return panelDic.ContainsKey(paneltype);
    }

    /// <summary>
    /// 获取场景界面面板
    /// </summary>
    /// <param name="paneltype"></param>
    /// <returns></returns>
    public BasePanel GetPanel(PanelType paneltype)
    {
        // Panels are created on first request. The prefab is loaded from its path and instantiated
        // under the canvas container with its local layout kept. Its BasePanel component is then
        // cached, so later calls return the same instance.
        if (panelDic == null)
            panelDic = new Dictionary<PanelType, BasePanel>();
        //输出面板，初始化为空
        BasePanel panel = panelDic.TryGetValue(paneltype);
        //容器没有
        if (panel == null)
        {
            //从视图中确定文件路径
            GameObject instance = Object.Instantiate(Resources.Load(panelPath.TryGetValue(paneltype))) as GameObject;
            //通过确定的路径，然后父对象为canvasTransform的位置
            instance.transform.SetParent(CanvasTransform, false);
            //预设体赋值
            panel = instance.GetComponent<BasePanel>();
            //容器传值
            panelDic.Add(paneltype, panel);
            return panel;
        }
        else
        {
            return panel;
        }
    }

}
