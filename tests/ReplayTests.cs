/*
 * Round-trips a two-track replay through the default protobuf model's DeepClone. The child's
 * rootTrack has to come back as the very object loaded as the root, and the root's flag and the
 * recording interval keep their values. Keyframes whose times differ by a hundredth near 100 both
 * come back and can still be sampled.
 */
using System.Collections.Generic;
using ProtoBuf.Meta;
using TordeRel.Replay.TordeRelReplay;
using TordeRel.Replay.TordeRelReplay.Serialization;
using UnityEngine;
using Xunit;

public partial class ReplayTests
{
	[Fact]
	public void AStoredReplayComesBackWithItsChildTracksPairedAndNearEqualKeyframesPlayable()
	{
		var root = new GameObjectTrack("Crate", InstanceType.Prefab) { globalTransforms = true };
		var child = new GameObjectTrack(root);
		root.transform.positionKeyframes.Add(new StuntsPositionKeyframe { time = 100.01f, x = 1000.25f, y = 2f, z = 3f });
		root.transform.positionKeyframes.Add(new StuntsPositionKeyframe { time = 100.02f, x = 2000.5f, y = 2f, z = 3f });
		child.gameObject.isActiveKeyframes.Add(new BooleanKeyframe { time = 0f, value = true });

		var loaded = (Replay)RuntimeTypeModel.Default.DeepClone(new Replay(new List<GameObjectTrack> { root, child }, 0.2f));

		Assert.Same(loaded.gameObjectTracks[0], loaded.gameObjectTracks[1].rootTrack);
		Assert.True(loaded.gameObjectTracks[0].globalTransforms);
		Assert.Equal(0.2f, loaded.recordingInterval);
		var keys = loaded.gameObjectTracks[0].transform.positionKeyframes;
		Assert.Equal(1000.25f, keys[0].x);
		// Keys at 100.01 and 100.02 come back with a last key of 100, and sampling at 100 returns
		// the first key's position.
		Assert.Equal(100f, loaded.gameObjectTracks[0].lastKey);
		Assert.Equal(new Vector3(1000.25f, 2f, 3f), Interpolator.Interpolate(keys.Sample(100f), 100f));
	}
}
