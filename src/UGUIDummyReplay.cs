/*
 * Moves a dummy transform in a straight line from startPosition to endPosition over replayTime
 * seconds and mirrors its progress on a scrubbable timeline. Playback and timeline scrubbing share
 * currentReplayTime. Playback advances it by the fixed timestep once per fixed update; a timeline
 * change stops playback and jumps the car to the chosen point.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class UGUIDummyReplay : InitializationBehaviour
{
    private IScrubbableTimeline scrubbableTimeline;
    public Transform dummyCar;
    public Transform startPosition;
    public Transform endPosition;
    public float replayTime = 4f;
    private float currentReplayTime = 0f;

	protected override IEnumerable AwakeEx () {
		yield return WaitAll (
			base.AwakeEx(),
			GetService (out scrubbableTimeline)
		);

		scrubbableTimeline.Changed += OnTimelineChanged;
	}

    [ContextMenu("Play Replay")]
    public void PlayReplay () {
        StopAllCoroutines ();
        // A replay that has run to its end plays again from the start.
        if (currentReplayTime >= replayTime)
            currentReplayTime = 0f;
        StartCoroutine (ReplayCoroutine ());
    }

    IEnumerable ReplayCoroutine () {
        while (currentReplayTime < replayTime) {
            SetCarPosition (currentReplayTime);
            // InverseLerp turns the time into a 0–1 fraction. With replayTime 4, a time of 1 gives
            // 0.25, which puts the car a quarter of the way along.
            scrubbableTimeline.normalizedTime = Mathf.InverseLerp (0f, replayTime, currentReplayTime);

            yield return new WaitForFixedUpdate ();
            // Time advances after the yield, so the last position drawn is the last step below
            // replayTime, not endPosition itself.
            currentReplayTime += Time.fixedDeltaTime;
        }
    }

    void SetCarPosition (float time) {
        dummyCar.position = Vector3.Lerp (startPosition.position, endPosition.position, Mathf.InverseLerp (0f, replayTime, time));
    }

    /// <summary>
    /// With UGUIScrubbableTimeline, the coroutine's own writes to normalizedTime do not raise
    /// Changed, so only outside timeline changes reach this handler and stop playback.
    /// </summary>
    public void OnTimelineChanged (float normalizedTime) {
        StopAllCoroutines();
        // Lerp turns the fraction back into seconds; for example, 0.5 with replayTime 4 gives 2.
        currentReplayTime = Mathf.Lerp (0f, replayTime, normalizedTime);
        SetCarPosition (currentReplayTime);
    }
}
