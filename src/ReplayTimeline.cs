/*
 * Keeps a scrubbable timeline and the replay player in step in both directions. Update writes the
 * player's progress, as a fraction of its duration clamped to 0–1, into the timeline. A change
 * reported by the timeline seeks the player to that point and pauses it.
 */
using System.Collections;
using TordeRel.Replay;
using TordeRel;
using UnityEngine;

public class ReplayTimeline : InitializationBehaviour
{
	private IReplayPlayer replayPlayer;
	private IScrubbableTimeline scrubbableTimeline;

	protected override IEnumerable AwakeEx () {
		yield return WaitAll(
			base.AwakeEx(),
			GetService(out replayPlayer),
			GetService(out scrubbableTimeline)
		);
		scrubbableTimeline.Changed += OnScrubbableTimelineChanged;
	}

	protected override void OnDestroyEx () {
		if (scrubbableTimeline != null)
			scrubbableTimeline.Changed -= OnScrubbableTimelineChanged;
		base.OnDestroyEx();
	}

    void OnScrubbableTimelineChanged (float normalizedTime)
    {
        if (replayPlayer.hasReplay) {
            var newTime = normalizedTime * replayPlayer.duration;
            // The player is seeked only when the time differs, so a change to the same position
            // does not pause playback.
            if (newTime != replayPlayer.time) {
                replayPlayer.time = newTime;
                replayPlayer.Pause();
            }
        }
    }

	void Update ()
	{
		if (replayPlayer.hasReplay) {
			// For example, time 15 with duration 60 gives 0.25. The value is assigned only when it
			// differs from the timeline's current value.
			var newValue = Mathf.Clamp01 (replayPlayer.time / replayPlayer.duration);
			if (newValue != scrubbableTimeline.normalizedTime) {
				scrubbableTimeline.normalizedTime = newValue;
			}
		}
    }
}
