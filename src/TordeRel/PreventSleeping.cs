/*
 * Keeps the screen awake while the user is touching it, then restores the original
 * Screen.sleepTimeout after duration seconds without touches. All state is static and shared by
 * every instance. A positive duration switches the behaviour on. Zero or less restores the
 * original timeout. OnDestroy also restores the original timeout.
 */
using UnityEngine;

namespace TordeRel {

	[AddComponentMenu("TordeRel/PreventSleeping")]
	public class PreventSleeping : MonoBehaviour {

		public float initialDurationSetInInspector;

		static float _timeWithoutInput;
		static int _originalSleepTimeout;

		//workaround for devices not using Time.time or Time.realtime, s.a. Samsung Galaxy S6
		static float _systemTimeLastFrame;

		static bool _isInitialized;
		/// <summary>
		/// A value of -1 means never set. Zero means switched off after having been on. A positive
		/// value is the idle time in seconds before sleep is allowed again.
		/// </summary>
		static float _duration = -1;
		
		public static float duration
		{
			get
			{
				return _duration;
			}
			set
			{
				if(value <= 0.0f)
				{
					if(_duration > 0)
					{
						_EnableOriginalSleepSettings();
						_duration = 0;
					}
				}	
				else
				{
					// The first positive value triggers _Initialize, which captures the original
					// timeout only once.
					if(_duration < 0)
						_Initialize();

					_duration = value;
				}
			}
		}

		public static bool isSleepModeDisabled { get; private set;}

		void Awake()
		{
			if(_duration < 0 && initialDurationSetInInspector > 0.0f)
				duration = initialDurationSetInInspector;
		}
		
		static void _Initialize()
		{
			if(!_isInitialized)
			{
				_isInitialized = true;
				_originalSleepTimeout = Screen.sleepTimeout;
				_Reset();
			}
			_systemTimeLastFrame = Time.realtimeSinceStartup;
		}
		
		static void _Reset()
		{
			_timeWithoutInput = 0.0f;
		}

		void Update()
		{
			if(duration <= 0.0f)
				return;

			// The check runs only every third frame, so delta is measured with
			// realtimeSinceStartup across those frames.
			if(Time.frameCount % 3 != 0)
				return;

			float systemTimeNow = Time.realtimeSinceStartup;
			// The clamp counts a long pause as at most one second, so a 5 s gap adds only 1.
			float delta = Mathf.Clamp(systemTimeNow - _systemTimeLastFrame,0.0f,1.0f);
			_systemTimeLastFrame = systemTimeNow;
			
			if(_IsAnyInput())
			{
				_Reset();
				_DisableSleeping();
			}
			else
			{
				// Once the idle time reaches duration it stops growing, and the original settings
				// stay until a touch resets it.
				if(_timeWithoutInput < duration)
				{
					_timeWithoutInput += delta;

					if(_timeWithoutInput >= duration)
						_EnableOriginalSleepSettings();
					else
						_DisableSleeping();
				}
			}
		}

		static void _EnableOriginalSleepSettings()
		{
			if(isSleepModeDisabled)
			{
				Screen.sleepTimeout = _originalSleepTimeout;
				isSleepModeDisabled = false;
			}
		}

		static void _DisableSleeping()
		{
			if(!isSleepModeDisabled)
			{
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
				isSleepModeDisabled = true;
			}
		}

		bool _IsAnyInput()
		{
			return Input.touchCount > 0;
		}

		void OnApplicationFocus(bool hasFocus)
		{
			if(hasFocus)
				_Reset();
		}

		void OnDestroy()
		{
			_EnableOriginalSleepSettings();
		}
	};
}
