/*
 * An empty component whose Start and Update do nothing.
 */
using DG.Tweening;
using UnityEngine;

public class LevelBonus : MonoBehaviour
{
    void Start()
    {
       
    }

    void Update()
    {

    }

}
