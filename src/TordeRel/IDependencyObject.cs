using System;

namespace TordeRel
{
    /// <summary>
    /// An object whose changes can be observed; Changed passes the object that changed.
    /// </summary>
    public interface IDependencyObject
    {
        event Action<IDependencyObject> Changed;
    }
}
