/*
 * An empty MonoBehaviour with no members that imports the SocketIO namespace.
 */
using SocketIO;
using UnityEngine;

public class TestSocketIO : MonoBehaviour {


}
