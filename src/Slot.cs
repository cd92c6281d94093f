using Solsalor.GameCore;
using UnityEngine;

/// <summary>
/// One cell of the board, at its grid position.
/// </summary>
public class Slot : MonoBehaviour
{
    public int2 position;
}
