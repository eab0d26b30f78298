/*
 * A ScriptableObject asset holding a list of string-id and prefab pairs; [Serializable] lets Unity
 * store each pair inside that list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TordeRel.Replay.TordeRelReplay
{
	[Serializable]
	public class PrefabIdPair
	{
		public string id;
		public GameObject prefab;
	}

	public class ReplayPrefabs : ScriptableObject
	{
		public List<PrefabIdPair> prefabIds = new List<PrefabIdPair>();
	}
}
