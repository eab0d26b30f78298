/*
 * Mirrors the shared pause state onto Unity's global time scale: once the pauser service is
 * obtained, each reported change slows time almost to a stop while paused and restores 1
 * otherwise, and destroying the component restores 1 as well.
 */
using TordeRel;
using System.Collections;
using UnityEngine;


public class TimeScalePauser : InitializationBehaviour
{
    private Pauser pauser;
    
    protected override IEnumerable AwakeEx()
    {
        return WaitAll(
            base.AwakeEx(),
            GetService(out pauser)
        );
    }
    
    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if (HasChanged(pauser))
        {
            if (pauser.isPaused)
            {
                // Time keeps advancing at one millionth of normal speed rather than a scale of
                // exactly zero.
                Time.timeScale = 1e-6f;
            }
            else
            {
                SetNormalTimeScale();
            }
        }
    }

    protected override void OnDestroyEx()
    {
        SetNormalTimeScale();
        base.OnDestroyEx();
    }


    private static void SetNormalTimeScale()
    {
        Time.timeScale = 1f;
    }
}
