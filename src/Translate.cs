using UnityEngine;

public class Translate : MonoBehaviour
{
    public float Speed = 1f;
    public Vector3 Dir;
    public Vector3 StartPos;
    // Use this for initialization
    void Start ()
	{
        transform.position = StartPos;
    }

    // Update is called once per frame
    void Update ()
	{
        // Normalizing makes Speed the distance in world units per second, whatever the length of
        // Dir. A zero Dir gives no movement.
        var dir = Dir.normalized;
        // Dir is read in local axes: z is forward, y is up, and positive x moves left.
        var worldDir = dir.z * transform.forward + (-dir.x) * transform.right + dir.y * transform.up;
        transform.Translate(worldDir * Time.deltaTime * Speed, Space.World);
    }
}
