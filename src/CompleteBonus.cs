/*
 * Abstract live content exposing a Logic coroutine and an IsComplete check.
 */
using System.Collections;
using UnityEngine;

public abstract class CompleteBonus : ILiveContent {
	internal abstract IEnumerator Logic();

	internal abstract bool IsComplete();
}
