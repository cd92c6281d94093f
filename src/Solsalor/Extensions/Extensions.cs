namespace Solsalor.Extensions
{
    /// <summary>
    /// LevelsManager imports this namespace; nothing from it is called yet.
    /// </summary>
    internal static class ExtensionsNamespace
    {
    }
}
