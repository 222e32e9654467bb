// Stand-in for NGUI's input field, toggle, button and event delegates: what this game's scripts call.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public string value = "";
    public string defaultText = "";
    public UILabel label;
}

public class UIToggle : MonoBehaviour
{
    public bool startsActive;
}

/// <summary>
/// Runs its onClick delegates when it gets NGUI's OnClick message.
/// </summary>
public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        EventDelegate.Execute(onClick);
    }
}

/// <summary>
/// A callback kept in a list such as UIButton.onClick.
/// </summary>
public class EventDelegate
{
    public delegate void Callback();

    readonly Callback m_Callback;

    public EventDelegate(Callback callback)
    {
        m_Callback = callback;
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        var added = new EventDelegate(callback);
        list.Add(added);
        return added;
    }

    public void Execute()
    {
        if (m_Callback != null)
            m_Callback();
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
            return;
        for (var i = 0; i < list.Count; i++)
            list[i].Execute();
    }
}
