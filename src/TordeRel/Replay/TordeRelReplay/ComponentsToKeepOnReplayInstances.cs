/*
 * Abstract component that supplies a list of component types, read once by the replay player
 * during its awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace TordeRel.Replay.TordeRelReplay
{
    public abstract class ComponentsToKeepOnReplayInstances : MonoBehaviour
    {
        public abstract List<Type> GetComponentsToKeepOnReplayInstances();
    }
}
