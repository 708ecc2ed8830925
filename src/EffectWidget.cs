using UnityEngine;

/// <summary>
/// Base of every panel made by PanelManager.Create. Awake and Start hand on to hooks that
/// subclasses override, calling the base first.
/// </summary>
public class EffectWidget : MonoBehaviour
{
    internal ED_Void mCloseCallback;

    private void Awake()
    {
        SuperOnAwake();
    }

    private void Start()
    {
        SuperOnStart();
    }

    protected virtual void SuperOnAwake() { }

    protected virtual void SuperOnStart() { }

    /// <summary>
    /// Closes the panel at once, with no close effect: the close callback runs, then the panel's
    /// object is destroyed.
    /// </summary>
    public void DirectDestroy()
    {
        if (mCloseCallback != null)
        {
            mCloseCallback();
        }
        Destroy(gameObject);
    }
}
