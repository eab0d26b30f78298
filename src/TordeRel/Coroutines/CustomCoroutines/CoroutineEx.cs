using System.Collections;
using UnityEngine;

namespace TordeRel.Coroutines.CustomCoroutines
{
    /// <summary>
    /// A routine started with InitializationBehaviour.StartCoroutine. It is finished once it has
    /// run to its end, was stopped, or its behaviour stopped its coroutines.
    /// </summary>
    public class CoroutineEx
    {
        private readonly MonoBehaviour owner;
        private Coroutine coroutine;

        public bool isFinished { get; private set; }

        internal CoroutineEx(MonoBehaviour owner)
        {
            this.owner = owner;
        }

        public void Stop()
        {
            if (isFinished)
            {
                return;
            }

            isFinished = true;
            if (coroutine != null && owner != null)
            {
                owner.StopCoroutine(coroutine);
            }
        }

        /// <summary>
        /// Marks it finished when Unity has already ended its coroutine.
        /// </summary>
        internal void SetStopped()
        {
            isFinished = true;
        }

        /// <summary>
        /// Runs the flattened routine on the owner's Unity coroutine.
        /// </summary>
        internal void Start(IEnumerator routine)
        {
            var started = owner.StartCoroutine(Run(routine));
            // The first step has run already and may have finished or stopped the routine.
            if (!isFinished)
            {
                coroutine = started;
            }
        }

        /// <summary>
        /// Passes on what the routine yields; a yielded CoroutineEx is waited for.
        /// </summary>
        private IEnumerator Run(IEnumerator routine)
        {
            try
            {
                while (!isFinished && routine.MoveNext())
                {
                    if (isFinished)
                    {
                        yield break;
                    }

                    var inner = routine.Current as CoroutineEx;
                    if (inner == null)
                    {
                        yield return routine.Current;
                    }
                    else if (!inner.isFinished)
                    {
                        yield return inner.coroutine;
                    }
                }
            }
            finally
            {
                isFinished = true;
            }
        }
    }
}
