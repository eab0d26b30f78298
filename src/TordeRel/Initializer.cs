using System;
using System.Collections.Generic;

namespace TordeRel
{
    /// <summary>
    /// While locked, behaviours that wake only queue up; releasing the last lock initialises them
    /// in the order they woke. Used to bind freshly instantiated prefabs before they start up.
    /// </summary>
    public static class Initializer
    {
        private static int lockCount;
        private static readonly List<InitializationBehaviour> queue = new List<InitializationBehaviour>();

        public static IDisposable Lock()
        {
            lockCount++;
            return new Release();
        }

        internal static bool TryEnqueue(InitializationBehaviour behaviour)
        {
            if (lockCount == 0)
            {
                return false;
            }

            queue.Add(behaviour);
            return true;
        }

        private class Release : IDisposable
        {
            private bool isReleased;

            public void Dispose()
            {
                if (isReleased)
                {
                    return;
                }

                isReleased = true;
                lockCount--;
                if (lockCount == 0)
                {
                    var pending = queue.ToArray();
                    queue.Clear();
                    foreach (var behaviour in pending)
                    {
                        behaviour.BeginInitialization();
                    }
                }
            }
        }
    }
}
