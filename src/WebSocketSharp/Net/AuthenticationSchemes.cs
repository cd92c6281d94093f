/*
 * Declares combinable authentication flags; for example, Digest | Basic gives 9.
 */
using System;

namespace WebSocketSharp.Net
{
    [Flags]
    public enum AuthenticationSchemes
    {
        None = 0,
        Digest = 1,
        Basic = 8,
        Anonymous = 0x8000
    }
}
