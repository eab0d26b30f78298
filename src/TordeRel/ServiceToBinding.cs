using System.Collections;

namespace TordeRel
{
    /// <summary>
    /// A binding derived from a service, read again whenever the service changes.
    /// </summary>
    public abstract class ServiceToBinding<TService, TData> : Binding<TData>
    {
        private TService service;

        protected override IEnumerable AwakeEx()
        {
            return WaitAll(
                base.AwakeEx(),
                GetService(out service)
            );
        }

        protected abstract TData GetData(TService source);

        protected sealed override TData GetData()
        {
            return GetData(service);
        }

        protected override bool CanGetData()
        {
            return service != null;
        }
    }
}
