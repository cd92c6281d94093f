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
        private readonly List<UIVertex> vertices = new List<UIVertex>();
        private readonly List<int> indices = new List<int>();

        public void Clear()
        {
            vertices.Clear();
            indices.Clear();
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            indices.Add(idx0);
            indices.Add(idx1);
            indices.Add(idx2);
        }

        // One vertex per triangle corner, as in Unity.
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in indices)
            {
                stream.Add(vertices[i]);
            }
        }

        // As in Unity, the stream replaces the whole mesh: three vertices a triangle.
        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            Clear();
            vertices.AddRange(verts);
            for (int i = 0; i + 2 < verts.Count; i += 3)
            {
                AddTriangle(i, i + 1, i + 2);
            }
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }
}
