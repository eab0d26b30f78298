/*
 * Shows or hides this object's children around an explosion. Once initialization has found the
 * Explosion service, the children are set to isVisibleAtStart. The Exploded event then flips them
 * to the opposite state.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

public class ExplosionVisibility : InitializationBehaviour
{
    private Explosion explosion;
    private Transform cachedTransform;
    [SerializeField]
	private bool isVisibleAtStart;

    protected override System.Collections.IEnumerable AwakeEx()
    {
        yield return WaitAll
        (
            base.AwakeEx(),
            this.GetService(out explosion)
        );

        cachedTransform = GetComponent<Transform>();

        SetVisible(isVisibleAtStart);
    }

    protected override void OnEnableEx()
    {
        // Needs explosion to be set by AwakeEx first.
        explosion.Exploded += OnExploded;
    }

    protected override void OnDisableEx()
    {
        explosion.Exploded -= OnExploded;
    }

    private void OnExploded()
    {
        SetVisible(!isVisibleAtStart);
    }

    void SetVisible(bool isVisible)
    {
        cachedTransform.SetChildrenActive(isVisible);
    }
}
