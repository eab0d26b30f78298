namespace TordeRel
{
    /// <summary>
    /// A service carrying data down a hierarchy. Data may be read only while IsBound.
    /// </summary>
    public interface IBinding<T> : IDependencyObject
    {
        T Data { get; }
        bool IsBound { get; }
    }
}
