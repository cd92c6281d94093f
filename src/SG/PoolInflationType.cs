/*
 * Declares pool growth modes, with INCREMENT as 0 and DOUBLE as 1.
 */
using UnityEngine;

namespace SG
{
    public enum PoolInflationType
    {
        INCREMENT,
        DOUBLE
    }
}
