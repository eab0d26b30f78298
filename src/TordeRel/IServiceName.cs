namespace TordeRel
{
    /// <summary>
    /// A service that is found by this name instead of its GameObject's name.
    /// </summary>
    public interface IServiceName
    {
        string InjectName { get; }
    }
}
