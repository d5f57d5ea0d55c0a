namespace Downloader.Runtime
{
    /// <summary>
    /// Stand-in for the protection runtime of the original build, which is not rebuilt: it does
    /// nothing.
    /// </summary>
    internal static class RuntimeInitializer
    {
        internal static void Initialize()
        {
        }
    }
}
