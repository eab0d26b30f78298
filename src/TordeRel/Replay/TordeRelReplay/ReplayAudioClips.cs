/*
 * A ScriptableObject list that pairs string ids with AudioClips; AudioSourceReplayComponent looks
 * clips up in it by id during playback.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TordeRel.Replay.TordeRelReplay {

	[System.Serializable]
	public class AudioClipIdPair {

		public string id;
		public AudioClip audioClip;
	}

	public class ReplayAudioClips : ScriptableObject {

		public List<AudioClipIdPair> audioClipIds = new List<AudioClipIdPair>();
	}
}
