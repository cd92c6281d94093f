/*
 * At startup, replaces the shader on this object's mesh renderer and particle renderer, whichever
 * exist, with one looked up by name. Reading material gives each renderer its own material
 * instance, so the shared material is left unchanged.
 */
using UnityEngine;

public class MaskAdd_ShaderReset : MonoBehaviour
{
    string shaderName = "CGwell FX/Mask Additive";

    // Use this for initialization
    void Start ()
	{
        MeshRenderer mr = gameObject.GetComponent<MeshRenderer>();
        if (mr)
        {
            mr.material.shader = Shader.Find(shaderName);
        }

        var particleRenderer = gameObject.GetComponent<ParticleSystemRenderer>();
        if (particleRenderer)
        {
            particleRenderer.material.shader = Shader.Find(shaderName);
        }
    }
}
