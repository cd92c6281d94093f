/*
 * Unity component with an inspector-assigned Text field; it does no work when it starts.
 */
using UnityEngine.UI;

public class Guide0_0 : UnityEngine.MonoBehaviour
{
    [UnityEngine.SerializeField] private Text textContent;

    private void Start()
    {
    }
}
