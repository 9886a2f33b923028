/*
 * Holds path prefixes for Resources folders, plus two loaders that call Resources.Load
 * synchronously. Each loader invokes its callback only when an asset was found, so a missing asset
 * produces no callback at all.
 */
using System;
using UnityEngine;

public class ResourceDefine
{
    public const string UIPath = "UIPrefab/";

    public const string Image = "Image/";

    public const string TablePath = "Tables/";

    public const string Spinners = "Spinners/";

    public const string CustomSpinner = "CustomSpinner/";

    public const string Sounds = "Sounds/";

    public const string Ad = "AD/";
}
public class ResourceManager
{  
    public static void LoadGameObject(string path, Action<GameObject> callback)
    {
        GameObject obj = Resources.Load(path) as GameObject;
        if (obj != null)
        {
            callback(obj);
        }
    }


    public static void LoadRes(string path, Action<object[]> callback)
    {
        object obj = Resources.Load(path);
        if (obj != null)
        {
            // The loaded asset is wrapped as the single element of an array.
            callback(new object[] { obj });
        }
    }
}
