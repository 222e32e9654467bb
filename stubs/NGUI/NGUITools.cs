// Stand-in for NGUI's helper classes (NGUITools, UIDrawCall, NGUIDebug): the calls this game's scripts make.
using System;
using UnityEngine;

public static class NGUITools
{
    /// <summary>
    /// A clone of the prefab under parent, at the parent's origin, scale one, no rotation.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = (GameObject)UnityEngine.Object.Instantiate(prefab);
        if (parent != null)
        {
            var t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localScale = Vector3.one;
            t.localEulerAngles = Vector3.zero;
        }
        return go;
    }

    public static void Destroy(UnityEngine.Object obj)
    {
        UnityEngine.Object.Destroy(obj);
    }
}

public static class UIDrawCall
{
    /// <summary>
    /// Nothing is drawn, so there is nothing to clear.
    /// </summary>
    public static void ClearAll()
    {
    }
}

public static class NGUIDebug
{
    public static void Log(string text)
    {
        Console.WriteLine(text);
    }
}
