/*
 * Decides at startup whether to start gamers network sign-in, using a state stored in PlayerPrefs.
 * AwakeEx makes this decision before running the base awake. On a first launch the state is
 * Undefined; initAtFirstStart then decides, and if sign-in starts, DontStart is stored so later
 * launches do not start on their own. While enabled, the class listens to the network's login and
 * logout events. A login stores Start, so later launches sign in automatically, and a logout
 * stores DontStart.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using TordeRel.GamersNetwork;
using UnityEngine;
using Object = System.Object;

public class GamersNetworkInitializer : InitializationBehaviour
{
    private enum State
    {
        Undefined,
        Start,
        DontStart
    } ;
    private const string registryKey = "CallGamersNetworkInitialisationOnStartup";
    public bool initAtFirstStart;

    protected override IEnumerable AwakeEx()
    {
        InitializeOnAndroid();
        return base.AwakeEx();
    }

    private void InitializeOnAndroid()
    {
        var shouldInitialize = false;

        // GetInt returns 0 for a missing key, which casts to Undefined. Stored negative values
        // also take the first branch because the test is <=.
        var state = (State)PlayerPrefs.GetInt(registryKey);
        Debug.Log("GamersNetworkInstantiation: state = " + state);
        if (state <= State.Undefined)
        {
            if (initAtFirstStart)
            {
                shouldInitialize = true;
                PlayerPrefs.SetInt(registryKey, (int) State.DontStart);
            }
            else
            {
                shouldInitialize = false;
                // do not set to don't start, since player has not yet been logged in into a
                // gamers network platform (android only!)
            }
        }
        else
        {
            // A stored value above DontStart matches no case, so shouldInitialize stays false.
            switch (state)
            {
                case State.Start:
                    shouldInitialize = true;
                    break;
                case State.DontStart:
                    shouldInitialize = false;
                    break;
            }
        }

        if (shouldInitialize)
        {
            GamersNetwork.Initialize();
        }
    }

    protected override void OnEnableEx()
    {
        base.OnEnableEx();

        // If no network instance exists at enable time, no handlers are added. The disable path
        // skips removal under the same check.
        if (SingletonMonoBehaviour<GamersNetwork>.DoesInstanceExist())
        {
            var inst = GamersNetwork.Instance;
            inst.OnPlayerAuthenticated += OnPlayerLoggedIn;
            inst.OnPlayerLoggedOut += OnPlayerLoggedOut;
        }
    }

    protected override void OnDisableEx()
    {
        if (SingletonMonoBehaviour<GamersNetwork>.DoesInstanceExist())
        {
            var inst = GamersNetwork.Instance;
            inst.OnPlayerAuthenticated -= OnPlayerLoggedIn;
            inst.OnPlayerLoggedOut -= OnPlayerLoggedOut;
        }

        base.OnDisableEx();
    }

    private void OnPlayerLoggedOut()
    {
        PlayerPrefs.SetInt(registryKey, (int) State.DontStart);
    }

    private void OnPlayerLoggedIn()
    {
        PlayerPrefs.SetInt(registryKey, (int) State.Start);
    }

    private void _OnAuthenticationFailed(String error)
    {
        PlayerPrefs.SetInt(registryKey, (int) State.DontStart);
    }

    // called when the player explicitly clicks the gamers network login button
    public void OnGamersNetworkButtonClicked()
    {
        PlayerPrefs.SetInt(registryKey, (int) State.DontStart);
    }
}
