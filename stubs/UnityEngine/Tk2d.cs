// Stand-in for the 2D Toolkit UI kit (tk2d*), on the engine stand-in: text meshes, buttons, inputs, sliders. Not the real kit.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    [field: SerializeField] public string text { get; set; } = "";
    [field: SerializeField] public Color color { get; set; } = Color.white;
    public int maxChars = 16;

    public void Commit()
    {
    }
}

public class tk2dSlicedSprite : MonoBehaviour
{
    public Vector2 dimensions;
    public Color color = Color.white;
}

/// <summary>Sends methodName to target (with the control as argument) when both are set.</summary>
public abstract class tk2dUIControl : MonoBehaviour
{
    public GameObject sendMessageTarget;

    protected void Target(string methodName)
    {
        if (sendMessageTarget != null && !string.IsNullOrEmpty(methodName))
        {
            sendMessageTarget.SendMessage(methodName, this);
        }
    }
}

/// <summary>A button. The host's click raises down, then up and click, then release.</summary>
public class tk2dUIItem : tk2dUIControl
{
    public string SendMessageOnDownMethodName = "";
    public string SendMessageOnClickMethodName = "";
    public event Action OnDown, OnUp, OnClick, OnRelease;
    public event Action<tk2dUIItem> OnDownUIItem, OnUpUIItem, OnClickUIItem, OnReleaseUIItem;

    internal void Press()
    {
        if (!isActiveAndEnabled)
        {
            return;
        }
        Engine.Raise(OnDown);
        Engine.Raise(OnDownUIItem, this);
        Target(SendMessageOnDownMethodName);
        if (isActiveAndEnabled)
        {
            Engine.Raise(OnUp);
            Engine.Raise(OnUpUIItem, this);
            Engine.Raise(OnClick);
            Engine.Raise(OnClickUIItem, this);
            Target(SendMessageOnClickMethodName);
        }
        Engine.Raise(OnRelease);
        Engine.Raise(OnReleaseUIItem, this);
    }
}

public class tk2dUITextInput : tk2dUIControl
{
    [SerializeField] string text = "";
    public int maxCharacterLength = 30;
    public event Action<tk2dUITextInput> OnTextChange;

    public string Text
    {
        get { return text; }
        set
        {
            string v = value ?? "";
            v = v.Length > maxCharacterLength ? v.Substring(0, maxCharacterLength) : v;
            if (v != text)
            {
                text = v;
                Engine.Raise(OnTextChange, this);
            }
        }
    }
}

/// <summary>Value 0..1. Setting it from code raises nothing; the host's slide raises OnProgressChange and the message.</summary>
public class tk2dUIProgressBar : tk2dUIControl
{
    [SerializeField] float value;
    public string SendMessageOnProgressChangeMethodName = "";
    public event Action<tk2dUIProgressBar> OnProgressChange;

    public float Value
    {
        get { return value; }
        set { this.value = Mathf.Clamp01(value); }
    }

    internal void Slide(float v)
    {
        Value = v;
        Engine.Raise(OnProgressChange, this);
        Target(SendMessageOnProgressChangeMethodName);
    }
}

/// <summary>Value 0..1. Setting it from code raises nothing; the host's slide raises OnScroll and the message.</summary>
public class tk2dUIScrollbar : tk2dUIControl
{
    [SerializeField] float value;
    public string SendMessageOnScrollMethodName = "";
    public event Action<tk2dUIScrollbar> OnScroll;

    public float Value
    {
        get { return value; }
        set { this.value = Mathf.Clamp01(value); }
    }

    internal void Slide(float v)
    {
        Value = v;
        Engine.Raise(OnScroll, this);
        Target(SendMessageOnScrollMethodName);
    }
}

/// <summary>IsOn set from code raises nothing; the host's toggle flips it and raises OnToggle and the message.</summary>
public class tk2dUIToggleButton : tk2dUIControl
{
    [SerializeField] bool isOn;
    public string SendMessageOnToggleMethodName = "";
    public event Action<tk2dUIToggleButton> OnToggle;

    public bool IsOn
    {
        get { return isOn; }
        set { isOn = value; }
    }

    internal void Flip()
    {
        isOn = !isOn;
        Engine.Raise(OnToggle, this);
        Target(SendMessageOnToggleMethodName);
    }
}

[Serializable]
public class tk2dUILayoutItem
{
    public tk2dUILayout layout;
    public bool fixedSize;

    public static tk2dUILayoutItem FixedSizeLayoutItem()
    {
        return new tk2dUILayoutItem { fixedSize = true };
    }
}

/// <summary>A layout; as a container it keeps the added layouts as children, in order.</summary>
public class tk2dUILayout : MonoBehaviour
{
    public List<tk2dUILayoutItem> layoutItems = new List<tk2dUILayoutItem>();

    public int ItemCount { get { return layoutItems.Count; } }

    public void AddLayoutAtIndex(tk2dUILayout layout, tk2dUILayoutItem item, int index)
    {
        item.layout = layout;
        layoutItems.Insert(index, item);
        layout.transform.SetParent(transform, false);
    }
}

public class tk2dUIScrollableArea : MonoBehaviour
{
    public float ContentLength;
    public float Value;
    public GameObject contentContainer;
    public tk2dUILayout ContentLayoutContainer;
}

/// <summary>The demo base: windows are shown and hidden by activating them.</summary>
public class tk2dUIBaseDemoController : MonoBehaviour
{
    protected void DoSetActive(Transform t, bool state)
    {
        t.gameObject.SetActive(state);
    }

    protected void ShowWindow(Transform t)
    {
        DoSetActive(t, true);
    }

    protected void HideWindow(Transform t)
    {
        DoSetActive(t, false);
    }
}
