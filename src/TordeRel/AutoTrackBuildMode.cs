/*
 * Decides from 2D positions whether a proposed bridge link may be built as track. IsTrack first
 * rejects links too steep against the x axis. It then gathers the track links already at each end
 * joint, plus virtual tracks for grounded joints. Every gathered track must lie within an angle
 * limit of the link, at most one track may meet each end with at least one in total, and no track
 * may continue on the side the new link leaves toward. The caller supplies joint lookup and grid
 * mapping as delegates.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TordeRel
{
	internal static class AutoTrackBuildMode
	{
		/// <summary>
		/// Checks whether the bridge link will lead to a valid track construction.
		/// </summary>
		internal static bool IsTrack(
			BridgeLinkSaveData linkSaveData,
			float maxAngleToXAxis,
			float maxAngleToExistingTrack,
			System.Func<Vector2, BridgeJoint> getJointAtPosition,
			System.Func<Vector3, Vector2> mapToGridPlaneNoRotation)
		{
			// Only x and y of the saved endpoints are used; lengthVector points from start to end
			// and is the direction used in every angle check.
			var jointStartPos = (Vector2)linkSaveData.posFrom;
			var jointEndPos = (Vector2)linkSaveData.posTo;
			var lengthVector = jointEndPos - jointStartPos;
			// 1. check angle to x?
			if (!IsInsideMaximumAngleToXAxis(lengthVector, maxAngleToXAxis))
				return false;

			// A null joint adds no tracks and is not grounded, so the count rule then needs
			// exactly one track at the other end.
			var jointStart = getJointAtPosition.Invoke(jointStartPos);
			var jointEnd = getJointAtPosition.Invoke(jointEndPos);
			var tracksAtStart = new System.Collections.Generic.List<Track>();
			var tracksAtEnd = new System.Collections.Generic.List<Track>();

			if (jointStart != null)
				tracksAtStart.AddRange(GetTracks(linkSaveData, jointStart));
			if (jointEnd != null)
				tracksAtEnd.AddRange(GetTracks(linkSaveData, jointEnd));

			var startIsGrounded = jointStart != null && jointStart.Grounded;
			var endIsGrounded = jointEnd != null && jointEnd.Grounded;

			// add virtual tracks of grounded joints
			if (startIsGrounded)
				AddVirtualTracks(mapToGridPlaneNoRotation, jointStart, tracksAtStart);

			if (endIsGrounded)
				AddVirtualTracks(mapToGridPlaneNoRotation, jointEnd, tracksAtEnd);

			// 2. check angle to other tracks
			var canExistAngle = IsAngleToTracksInsideLimit(tracksAtStart, lengthVector, maxAngleToExistingTrack)
				&& IsAngleToTracksInsideLimit(tracksAtEnd, lengthVector, maxAngleToExistingTrack);

			if (!canExistAngle)
				return false;

			// 3. existing track in the same general direction
			var tracksAtStartCount = tracksAtStart.Count();
			var tracksAtEndCount = tracksAtEnd.Count();
			// Allowed counts are (0,1), (1,0) and (1,1); two real or virtual tracks at one end
			// fail here.
			var meetsNumberOfTracksRequirement = tracksAtStartCount == 0 && tracksAtEndCount == 1
				|| tracksAtStartCount == 1 && tracksAtEndCount == 0
				|| tracksAtStartCount == 1 && tracksAtEndCount == 1;

			if (!meetsNumberOfTracksRequirement)
				return false;

			// Each flag tells which way the new link leaves that joint; for the end joint it is
			// measured back toward the start.
			var canExistStart = IsGeneralDirectionUnoccupied(jointStartPos, tracksAtStart, jointEndPos.x > jointStartPos.x);
			var canExistEnd = IsGeneralDirectionUnoccupied(jointEndPos, tracksAtEnd, jointStartPos.x > jointEndPos.x);

			if (!canExistStart || !canExistEnd)
				return false;

			return true;
		}

		private static bool IsGeneralDirectionUnoccupied(Vector2 jointPosition, List<Track> tracks, bool trackExtendsRightFromJoint)
		{
			foreach (var track in tracks)
			{
				bool isOnSameSide;
				// If the track's start is not at the joint, its end is taken to be, and the
				// opposite endpoint is compared.
				if (BridgeController.AreJointPositionsTheSame(track.start, jointPosition))
					isOnSameSide = IsOnSameSide(track.start, track.end, trackExtendsRightFromJoint);
				else
					isOnSameSide = IsOnSameSide(track.end, track.start, trackExtendsRightFromJoint);

				if (isOnSameSide)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Equal x counts as neither side, so such a track never blocks.
		/// </summary>
		private static bool IsOnSameSide(Vector2 start, Vector2 end, bool trackExtendsRight)
		{
			if (trackExtendsRight)
				return end.x > start.x;
			else
				return end.x < start.x;
		}

		/// <summary>
		/// Left adds the towardsRight variant, Right the other, None both and Continue nothing;
		/// with None that end counts two tracks and the count rule rejects the link.
		/// </summary>
		private static void AddVirtualTracks(System.Func<Vector3, Vector2> mapToGridPlaneNoRotation, BridgeJoint joint, List<Track> tracks)
		{
			switch (joint.TrackBuildType)
			{
				case TrackBuildType.Left:
					tracks.Add(GetVirtualTrackForGroundedJoint(joint, mapToGridPlaneNoRotation, true));
					break;
				case TrackBuildType.Right:
					tracks.Add(GetVirtualTrackForGroundedJoint(joint, mapToGridPlaneNoRotation, false));
					break;
				case TrackBuildType.None:
					tracks.Add(GetVirtualTrackForGroundedJoint(joint, mapToGridPlaneNoRotation, true));
					tracks.Add(GetVirtualTrackForGroundedJoint(joint, mapToGridPlaneNoRotation, false));
					break;
				case TrackBuildType.Continue:
					// do nothing, this is the normal case where we only want to consider the track that is being built
					break;
			}
		}

		private static Track GetVirtualTrackForGroundedJoint(BridgeJoint joint, System.Func<Vector3, Vector2> mapToGridPlaneNoRotation, bool towardsRight)
		{
			var jointPos = joint.GetCurrentPos();
			// The same grid-mapped (-1, 0) vector is added or subtracted, so the two variants
			// point opposite ways from the joint's current position.
			var lengthVector = new Vector3(-1f, 0f);
			if (towardsRight)
				return new Track(jointPos, jointPos + mapToGridPlaneNoRotation.Invoke(lengthVector));
			else
				return new Track(jointPos, jointPos - mapToGridPlaneNoRotation.Invoke(lengthVector));
		}

		private static List<Track> GetTracks(BridgeLinkSaveData linkSaveData, BridgeJoint joint)
		{
			// Links approximating the checked link are skipped so a copy already placed does not
			// count against itself.
			return joint.GetLinks().
				Where(l => l.IsTrack && !l.Approximates(linkSaveData)).
				Select(l => new Track(l.GetJoint(0).GetCurrentPos(), l.GetJoint(1).GetCurrentPos())).
				ToList();
		}

		private static bool IsInsideMaximumAngleToXAxis(Vector2 linkVector, float maxAngleToXAxis)
		{
			return IsInsideMaximumAngle(linkVector, Vector2.right, maxAngleToXAxis);
		}

		private static bool IsInsideMaximumAngleToExistingTrack(Vector2 linkVector, Vector2 otherVector, float maxAngleToExistingTrack)
		{
			return IsInsideMaximumAngle(linkVector, otherVector, maxAngleToExistingTrack);
		}

		private static bool IsInsideMaximumAngle(Vector2 linkVector, Vector2 otherVector, float maximumAngle)
		{
			var angle = Mathf.Abs(Vector2.Angle(linkVector, otherVector));
			// Vector2.Angle is unsigned from 0 to 180; folding values above 90 ignores direction,
			// so 150 becomes 30 and passes a limit of 30.
			angle = GetAcuteAngle(angle);
			return angle <= maximumAngle;
		}

		private static float GetAcuteAngle(float absoluteAngle)
		{
			if (absoluteAngle > 90f)
				absoluteAngle = 180f - absoluteAngle;
			return absoluteAngle;
		}

		/// <summary>
		/// An empty list passes; one track beyond the limit fails the whole end.
		/// </summary>
		private static bool IsAngleToTracksInsideLimit(IEnumerable<Track> tracks, Vector2 linkLengthVector, float maxAngleToExistingTrack)
		{
			if (
				tracks.Any(t =>
					!IsInsideMaximumAngleToExistingTrack(t.GetLengthVector(), linkLengthVector, maxAngleToExistingTrack)))
			{
				return false;
			}

			return true;
		}
	}

	/// <summary>
	/// A segment between two 2D points; only the side check cares which point is start, since
	/// angles are folded.
	/// </summary>
	internal class Track
	{
		public readonly Vector2 start;
		public readonly Vector2 end;

		public Track(Vector2 start, Vector2 end)
		{
			this.start = start;
			this.end = end;
		}

		public Vector2 GetLengthVector()
		{
			return end - start;
		}
	}
}
