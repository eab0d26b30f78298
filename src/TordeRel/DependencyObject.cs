using System;

namespace TordeRel
{
    /// <summary>
    /// Plain observable object, for model data that is not a component.
    /// </summary>
    public class DependencyObject : IDependencyObject
    {
        public event Action<IDependencyObject> Changed;

        protected void SetChanged()
        {
            var changed = Changed;
            if (changed != null)
            {
                changed(this);
            }
        }
    }
}
