/*
 * Declares a three-state status enum whose default value is BEGIN.
 */
using UnityEngine;
using DG.Tweening;
using Solsalor.GameCore;

public enum CoreOpeStatus
{
    BEGIN,
    COMPLETED,
    FAILED
}
