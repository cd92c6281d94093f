/*
 * Declares Box as a Sandwich that adds no members of its own.
 */
using UnityEngine;
using Solsalor.GameCore;
using DG.Tweening;

public class Box : Sandwich { }
