/*
 * Base class for objects the tutorial can point at. While enabled, each object registers with the
 * tutorial under a name. Subclasses supply the name through Set. Changing the name unregisters
 * under the old name before registering under the new one. _isSubscribed keeps the register and
 * unregister calls paired, and a null or empty name is never registered.
 */
using TordeRel;
using UnityEngine;
using System.Collections;

public abstract class TutorialHighlightable : InitializationBehaviour
{
    string _cachedName;
    Tutorial tutorial;
    bool _isSubscribed = false;

    protected override IEnumerable AwakeEx()
    {
        return WaitAll(base.AwakeEx(), GetService(out tutorial));
    }

    protected override void OnEnableEx()
    {
        base.OnEnableEx();
        Subscribe();
    }
    
    protected override void OnDisableEx()
    {
        Unsubscribe();
        base.OnDisableEx();
    }

    /// <summary>
    /// Calling Set with the current name does nothing. Set(null) unregisters the object and leaves
    /// it unregistered until a non-empty name is set.
    /// </summary>
    protected void Set(string name = null)
    {
        if(name != _cachedName) {
            Unsubscribe();
            _cachedName = name;
            Subscribe();
        }
    }

    void Subscribe()
    {
        if( !_isSubscribed && !string.IsNullOrEmpty(_cachedName)) {
            _isSubscribed = true;
            tutorial.RegisterHighlight(_cachedName, this);
        }
    }

    void Unsubscribe()
    {
        if (_isSubscribed) {
            _isSubscribed = false;
            tutorial.UnregisterHighlight(_cachedName, this);
        }
    }

    /// <summary>
    /// By default this returns a zero area; the subclasses below override it.
    /// </summary>
    public virtual void GetArea(out Vector2 center, out Vector2 size, out Vector2 arrowFocusSize)
    {
        center = Vector2.zero;
        size = Vector2.zero;
        arrowFocusSize = Vector2.zero;
    }

    public virtual TutorialHighlight.ArrowDirections GetArrowDirection()
    {
        Debug.Log("doink");
        return TutorialHighlight.ArrowDirections.Auto;
    }

	
}
