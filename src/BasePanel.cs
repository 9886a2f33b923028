/*
 * Empty virtual hooks for entering, exiting, refreshing and coin display that each panel overrides
 * as needed.
 */
using UnityEngine;

public class BasePanel : MonoBehaviour
{
    //覆写的方法
    public virtual void OnEnter()
    {

    }
    public virtual void OnExit()
    {

    }
    public virtual void UpdatePanel()
    {

    }
    public virtual void UpdateCoin(double coin)
    {

    }
    
}
