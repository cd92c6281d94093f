/*
 * Tags a GameObject with its pool's name and a pooled flag.
 */
using UnityEngine;
namespace SG
{

    [AddComponentMenu("")]
    [DisallowMultipleComponent]
    public class PoolObject : MonoBehaviour
    {

        public string poolName;


        public bool isPooled = false;
    }

}
