/*
 * Turns a map view's children TreasurePoint1 to TreasurePoint10 into ten TreasurePointItem
 * components numbered 1 to 10 the first time Start or Show runs; later calls do nothing until
 * OnDestroy clears the flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class TreasureMapView : MonoBehaviour
{
    private bool isInit;
    // 挖宝点
    private List<TreasurePointItem> treasurePoints = new List<TreasurePointItem>();
    void Start()
    {
        Init();
    }

    private void Init()
    {
        if (isInit)
            return;
        for (int i = 0; i < 10; i++)
        {
            TreasurePointItem treasurePoint = transform.Find("TreasurePoint" + (i + 1)).gameObject
                .AddComponent<TreasurePointItem>();
            treasurePoints.Add(treasurePoint);
        }

        for (int i = 0; i < treasurePoints.Count; i++)
        {
            treasurePoints[i].SetData(i+1);
        }
        isInit = true;
    }

    public void Show()
    {
        Init();
    }

    private void OnDestroy()
    {
        isInit = false;
    }
}
