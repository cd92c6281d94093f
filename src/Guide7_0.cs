/*
 * Waits one second after start, then slides the description transform to world x 0 over half a
 * second with DOTween, keeping its y and z.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace

public class Guide7_0 : MonoBehaviour
{
    [SerializeField] private Transform desText;

    // Use this for initialization
    private void Start()
    {
        StartCoroutine(ShowGuide());
    }

    private IEnumerator ShowGuide()
    {
        yield return new WaitForSeconds(1);
        // The y and z values are read after the wait, so any movement during that second is kept.
        desText.DOMove(new Vector3(0, desText.position.y, desText.position.z), 0.5f);
    }
}
