using System.Collections;
using UnityEngine;

namespace TordeRel
{
    /// <summary>
    /// Shows its children while the bound data passes GetVisibility; hidden while unbound. The
    /// binding is found by type and the optional sourceName.
    /// </summary>
    public abstract class BindingVisibility<T> : Visibility
    {
        [SerializeField]
        private string sourceName;

        private IBinding<T> binding;

        protected override IEnumerable AwakeEx()
        {
            return WaitAll(
                base.AwakeEx(),
                GetService(out binding, sourceName)
            );
        }

        protected abstract bool GetVisibility(T source);

        protected override void OnServiceChanged()
        {
            base.OnServiceChanged();

            if (HasChanged(binding))
            {
                SetVisible(binding.IsBound && GetVisibility(binding.Data));
            }
        }
    }
}
