/*
 * Switches Application.targetFrameRate between a default rate and a reduced 16 fps. The default
 * comes from the display refresh rate, clamped to 50–100. AdjustTargetFPS takes each frame's
 * deltaTime. A force flag, a one-frame request, pen use or a touch keeps the default rate. The
 * reduced rate is applied only after the low-rate condition has lasted past a delay.
 */
using System.Collections;
using UnityEngine;
using TordeRel;

public class FrameRate : InitializationBehaviour
{
  private bool   _currentlyVeryLowFPS;
  private float  _requestReducedFPSTime;
  private bool   _requestHighFPSNextFrame;
  private int    _defaultTargetFPS = 60;
  private bool   _currentlyHighFPS = true;
  private float  maxTouchSpeedForReducedFPS = 0.5f;
    
  protected override IEnumerable AwakeEx()
  {
    // For example, a 144 Hz display gives 100 and a 30 Hz display gives 50.
    _defaultTargetFPS = Mathf.Clamp( Screen.currentResolution.refreshRate, 50, 100 );
    SetDefaultFPS();
    return base.AwakeEx();
  }

  public void AdjustTargetFPS( float deltaTime, bool forceHighFps, bool allowVeryLowFPS )
  {
    bool highFPS = false;
    bool veryLowFPS = false;
    if ( forceHighFps || _requestHighFPSNextFrame )
    {
      highFPS = true;
    }
    else
    {
      float touchSpeed = 0.0f;
      if ( DeviceInput.IsUsingPen() )
      {
        // a pen could be just clicked
        highFPS = true;
      }
      if ( Input.touchCount > 0 )
      {
        Touch[] touches = Input.touches;
        highFPS = true;
        float touchDeltaTime = touches[0].deltaTime;
        if ( touchDeltaTime > 0.0f )
        {
          Vector2 touchDeltaPosition = touches[0].deltaPosition / Screen.width;
          touchSpeed = touchDeltaPosition.magnitude / touchDeltaTime;
        }
        else
        {
          // A zero touch delta time counts as very fast movement, so without native input it does
          // not qualify for very low fps (threshold 0.5 screen widths per second).
          touchSpeed = 9999.0f;
        }
      }
      if ( DeviceInput.IsPlatformWithTouchInput())
      {
        if ( allowVeryLowFPS)
        {
          if ( touchSpeed < maxTouchSpeedForReducedFPS || DeviceInput.isUsingNativeInput )
          {
            highFPS = false;
            veryLowFPS = true;
          }
        }
      }
    }

    // Also reacts when the rate is already reduced but the very-low flag differs from what is
    // wanted now.
    bool stateChanged = !_currentlyHighFPS && ( _currentlyVeryLowFPS != veryLowFPS );

    if ( highFPS != _currentlyHighFPS || stateChanged )
    {
      if ( highFPS )
      {
        SetDefaultFPS();
      }
      else
      {
        _requestReducedFPSTime += deltaTime;
        // Leaving very-low mode returns to the default rate first.
        if ( stateChanged && _currentlyVeryLowFPS )
        {
          SetDefaultFPS();
        }
        else
        {
          // Very low mode waits 0.2 s; ordinary reduced mode waits 3 s, or 0.2 s with native
          // input.
          float delay;
          if ( veryLowFPS )
            delay = 0.2f;
          else
            delay = DeviceInput.isUsingNativeInput ? 0.2f : 3.0f;
          if ( _requestReducedFPSTime > delay )
            _SetReducedFPS( veryLowFPS );
        }
      }
    }

    _requestHighFPSNextFrame = false;
  }

  public void RequestHighFPSNextFrame()
  {
    _requestHighFPSNextFrame = true;
  }

  public void SetDefaultFPS()
  {
    Application.targetFrameRate = _defaultTargetFPS;
    _currentlyHighFPS = true;
    _currentlyVeryLowFPS = false;
    _requestReducedFPSTime = 0.0f;
  }

  private void _SetReducedFPS( bool veryLow )
  {
    // Both reduced modes use 16 fps; the very-low flag only changes the delay and how the mode is
    // left.
    int targetFrameRate = 16;
    Application.targetFrameRate = targetFrameRate;
    _currentlyHighFPS = false;
    _currentlyVeryLowFPS = veryLow;
    _requestReducedFPSTime = 0.0f;
  }
}
