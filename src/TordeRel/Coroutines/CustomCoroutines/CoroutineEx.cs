using System.Collections;

namespace TordeRel.Coroutines.CustomCoroutines
{
    /// <summary>
    /// A routine started with InitializationBehaviour.StartCoroutine. It is finished once it has
    /// run to its end, was stopped, or its behaviour stopped its coroutines.
    /// </summary>
    public class CoroutineEx
    {
        public bool isFinished { get; private set; }

        internal CoroutineEx()
        {
        }

        public void Stop()
        {
            isFinished = true;
        }

        /// <summary>
        /// The Unity coroutine: passes on what the flattened routine yields, and waits for a
        /// yielded CoroutineEx to finish.
        /// </summary>
        internal IEnumerator Run(IEnumerator routine)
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
                    if (inner != null)
                    {
                        while (!inner.isFinished && !isFinished)
                        {
                            yield return null;
                        }
                    }
                    else
                    {
                        yield return routine.Current;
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
