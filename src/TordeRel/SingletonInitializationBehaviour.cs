/*
 * Awake stores this as T before calling base.Awake. A later instance's Awake overwrites the
 * reference, which is why OnDestroyEx clears it only while it still points to this object.
 */
namespace TordeRel
{
    /// <summary>
    /// An InitializationBehaviour with one instance, registered in Awake before AwakeEx runs.
    /// </summary>
    public abstract class SingletonInitializationBehaviour<T> : InitializationBehaviour
        where T : InitializationBehaviour
    {
        private static T current;

        public static T instance
        {
            get { return current; }
        }

        protected override void Awake()
        {
            // If the subclass is not a T, the as-cast leaves instance null.
            current = this as T;

            base.Awake();
        }

        protected override void OnDestroyEx()
        {
            if (ReferenceEquals(current, this))
            {
                current = null;
            }

            base.OnDestroyEx();
        }
    }
}
