using System.Collections.Generic;

namespace Solsalor.GameCore
{
    /// <summary>
    /// Collection helpers.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Adds the key or replaces its value.
        /// </summary>
        public static void Set<K, V>(Dictionary<K, V> dictionary, K key, V value)
        {
            dictionary[key] = value;
        }
    }
}
