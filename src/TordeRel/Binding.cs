namespace TordeRel
{
    /// <summary>
    /// A binding that reads its data with GetData after initialisation and on every change of its
    /// services, and reports each read with SetChanged. Changes of an observable data object are
    /// passed on as well.
    /// </summary>
    public abstract class Binding<T> : InitializationBehaviour, IBinding<T>
    {
        private T data;
        private bool hasData;
        private DependencyObject observedData;

        public T Data
        {
            get { return data; }
        }

        public bool IsBound
        {
            get { return hasData && data != null; }
        }

        protected abstract T GetData();

        /// <summary>
        /// False while GetData has nothing to read from.
        /// </summary>
        protected virtual bool CanGetData()
        {
            return true;
        }

        /// <summary>
        /// Reads the data again and reports it.
        /// </summary>
        protected void Refresh()
        {
            hasData = CanGetData();
            data = hasData ? GetData() : default(T);
            Observe(data as DependencyObject);
            SetChanged();
        }

        protected override void OnServiceChanged()
        {
            base.OnServiceChanged();

            Refresh();
        }

        protected override void OnDestroyEx()
        {
            Observe(null);

            base.OnDestroyEx();
        }

        private void Observe(DependencyObject value)
        {
            if (ReferenceEquals(value, observedData))
            {
                return;
            }

            if (observedData != null)
            {
                observedData.Changed -= OnDataChanged;
            }
            observedData = value;
            if (observedData != null)
            {
                observedData.Changed += OnDataChanged;
            }
        }

        private void OnDataChanged(IDependencyObject changedData)
        {
            SetChanged();
        }
    }
}
