using System.Collections;
using UnityEngine;

namespace TordeRel
{
    /// <summary>
    /// A binding derived from another binding, found by type and the optional sourceName. It is
    /// bound while its source is bound.
    /// </summary>
    public abstract class BindingToBinding<TSource, TData> : Binding<TData>
    {
        [SerializeField]
        private string sourceName;

        private IBinding<TSource> source;

        protected override IEnumerable AwakeEx()
        {
            return WaitAll(
                base.AwakeEx(),
                GetService(out source, sourceName)
            );
        }

        protected abstract TData GetData(TSource source);

        protected sealed override TData GetData()
        {
            return GetData(source.Data);
        }

        protected override bool CanGetData()
        {
            return source != null && source.IsBound;
        }
    }
}
