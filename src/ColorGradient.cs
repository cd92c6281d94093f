/*
 * Recolors a UI graphic's vertices with a linear gradient stretched across the mesh's own bounds.
 * ModifyMesh reads the vertex stream and passes it to ApplyGradient. ApplyGradient first measures
 * the minimum and maximum x and y, then blends each vertex color by its normalized position. The
 * recolored stream is then written back into the mesh.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

    /// <summary>
    /// 图片渐变
    /// </summary>
    [AddComponentMenu("UI/Effect/Gradient")]
    public class ColorGradient : BaseMeshEffect
    {

        [SerializeField]
        private Color32 leftColor = Color.white;

        [SerializeField]
        private Color32 rightColor = Color.white;

        [SerializeField]
        private Color32 topColor = Color.white;

        [SerializeField]
        private Color32 bottomColor = Color.white;

        public bool isHorizon = true;
        public bool isVertical = true;

        public override void ModifyMesh(VertexHelper vh)
        {
            // An inactive effect leaves the mesh exactly as the graphic built it.
            if (!IsActive())
            {
                return;
            }

            var vertexList = new List<UIVertex>();
            vh.GetUIVertexStream(vertexList);

            ApplyGradient(vertexList, 0, vertexList.Count);

            // GetUIVertexStream yields three vertices per triangle, so the list is written back
            // with the matching triangle-stream method after clearing.
            vh.Clear();
            vh.AddUIVertexTriangleStream(vertexList);
        }

        private void ApplyGradient(List<UIVertex> vertexList, int start, int end)
        {
            // Bounds start empty, so the measured range is the mesh's own.
            float Xmin = float.MaxValue, Xmax = float.MinValue, Ymin = float.MaxValue, Ymax = float.MinValue;
            for (int i = 0; i < end; i++)
            {
                float x = vertexList[i].position.x;
                float y = vertexList[i].position.y;
                if (x > Xmax)
                    Xmax = x;
                if (x < Xmin)
                    Xmin = x;
                if (y > Ymax)
                    Ymax = y;
                if (y < Ymin)
                    Ymin = y;
            }
            float Xdivid = Xmax - Xmin;
            float Ydivid = Ymax - Ymin;
            for (int i = 0; i < end; i++)
            {
                UIVertex vertex = vertexList[i];
                // The blend factor is the vertex's share of the width: x = 50 in bounds 0 to 200
                // gives 0.25, a quarter of the way from leftColor to rightColor.
                if (isHorizon)
                    vertex.color = Color32.Lerp(leftColor, rightColor, (vertex.position.x - Xmin) / Xdivid);
                // Runs after the horizontal blend and assigns the color outright, so with both
                // flags on, the bottom-to-top blend replaces the left-to-right one entirely.
                if (isVertical)
                    vertex.color = Color32.Lerp(bottomColor, topColor, (vertex.position.y - Ymin) / Ydivid);
                vertexList[i] = vertex;
            }
        }

    }
