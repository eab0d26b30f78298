namespace TordeRel.Coroutines.CustomCoroutines
{
    public static class CoroutineExExtensions
    {
        /// <summary>
        /// True for null, and for a routine that has ended or was stopped.
        /// </summary>
        public static bool IsFinished(this CoroutineEx coroutine)
        {
            return coroutine == null || coroutine.isFinished;
        }
    }
}
