namespace sop.Services
{
    /// <summary>
    /// Data store that App registers with the DependencyService; nothing reads from it yet.
    /// </summary>
    public class MockDataStore
    {
    }
}
