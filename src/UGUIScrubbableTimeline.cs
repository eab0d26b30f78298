/*
 * Scrubbable timeline backed by a UI Slider. OnTimelineChanged raises Changed with the slider's
 * value, except while normalizedTime itself is setting the slider.
 */
using TordeRel;
using UnityEngine.UI;
using System;

public class UGUIScrubbableTimeline : InitializationBehaviour, IScrubbableTimeline
{
    public Slider slider;
    bool isSettingSlider = false;

    private event Action<float> _Changed;

    public event Action<float> Changed {
		add {
			_Changed += value;
		}
		remove {
			_Changed -= value;
		}
    }

    public float normalizedTime {
        get { return slider.value; }
        set { 
            // The flag stays set during the assignment, so a slider change callback fired by this
            // write does not raise Changed. Only changes made some other way, such as by the user,
            // are reported.
            isSettingSlider = true;
            slider.value = value;
            isSettingSlider = false;
        }
    }

    public void OnTimelineChanged () {
        if (_Changed != null && !isSettingSlider) {
            _Changed(slider.value);
        }
    }

}
