using Core;

/// <summary>
/// A screen or panel: showing it activates its object, hiding it deactivates it.
/// </summary>
public class BaseView : Base
{
    public virtual void ShowView()
    {
        gameObject.SetActive(true);
    }

    public virtual void HideView()
    {
        gameObject.SetActive(false);
    }
}
