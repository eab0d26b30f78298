namespace TordeRel
{
    /// <summary>
    /// A binding whose data is set from outside, for instance on each instance of a list prefab.
    /// Set works before initialisation too.
    /// </summary>
    public class RootBinding<T> : Binding<T>
    {
        private T value;
        private bool isSet;

        public void Set(T data)
        {
            value = data;
            isSet = true;
            Refresh();
        }

        protected override T GetData()
        {
            return value;
        }

        protected override bool CanGetData()
        {
            return isSet;
        }
    }
}
