using System;

namespace TordeRel
{
    /// <summary>
    /// Marks a field that is assigned through GetService or TryGetService.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class InjectedAttribute : Attribute
    {
    }
}
