// Stand-in for the NGUI UI kit (UILabel, UIButton, UIEventListener, NGUITools) and the EnergyBar kit. Not the real kits.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    [field: SerializeField] public string text { get; set; } = "";
    public Color color = Color.white;
}

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
}

/// <summary>Raises onClick when the object gets the OnClick message (the host's click sends it).</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    void OnClick()
    {
        Engine.Raise(onClick, gameObject);
    }

    public static UIEventListener Get(GameObject go)
    {
        return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
    }
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        if (go != null)
        {
            go.SetActive(state);
        }
    }
}

/// <summary>A bar between valueMin and valueMax; ValueF is the filled share 0..1.</summary>
public class EnergyBar : MonoBehaviour
{
    public int valueCurrent = 0, valueMin = 0, valueMax = 100;

    public float ValueF
    {
        get { return valueMax == valueMin ? 0 : (valueCurrent - valueMin) / (float)(valueMax - valueMin); }
        set { valueCurrent = valueMin + Mathf.RoundToInt(Mathf.Clamp01(value) * (valueMax - valueMin)); }
    }

    public void SetValueMax(int max)
    {
        valueMax = max;
    }

    public void SetValueMin(int min)
    {
        valueMin = min;
    }

    public void SetValueCurrent(int value)
    {
        valueCurrent = Mathf.Clamp(value, valueMin, valueMax);
    }

    public void SetValueF(float value)
    {
        ValueF = value;
    }
}
