using UnityEngine;

/// <summary>
/// Base of every panel made by PanelManager.Create. Awake and Start hand on to hooks that
/// subclasses override, calling the base first.
/// </summary>
public class EffectWidget : MonoBehaviour
{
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
    /// Closes the panel at once, with no close effect.
    /// </summary>
    public void DirectDestroy()
    {
        Destroy(gameObject);
    }
}
