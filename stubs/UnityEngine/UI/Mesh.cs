// Stand-in for Unity's UI mesh pieces UIVertex, VertexHelper and BaseMeshEffect (UnityEngine.UI and
// UnityEngine): the vertices are plain data; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }
}

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        // The mesh as a triangle stream: one vertex per triangle corner, as in Unity.
        private readonly List<UIVertex> vertices = new List<UIVertex>();

        public void Clear()
        {
            vertices.Clear();
        }

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            stream.AddRange(vertices);
        }

        // As in Unity, the stream replaces the whole mesh: three vertices a triangle.
        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            Clear();
            vertices.AddRange(verts.GetRange(0, verts.Count - verts.Count % 3));
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }
}
