/*
 * Mesh effect that recolors a UI graphic with a two-color gradient: it finds the vertical or
 * horizontal extent of all vertices, maps each vertex to 0..1 across it, shifts that by Offset and
 * blends the two colors.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/Gradient")]
public class UIGradient : BaseMeshEffect {
  public enum Type {
    Vertical,
    Horizontal
  }

  [SerializeField] public Type GradientType = Type.Vertical;
  [SerializeField] [Range(-1.5f, 1.5f)] public float Offset = 0f;
  [SerializeField] public Color StartColor = Color.white;
  [SerializeField] public Color EndColor = Color.black;

  /// <summary>
  /// Scratch buffer shared by every instance; each ModifyMesh clears it before use.
  /// </summary>
  private static List<UIVertex> list = new List<UIVertex>();


  public override void ModifyMesh(VertexHelper vh) {
    if (!IsActive()) return;
    list.Clear();
    vh.GetUIVertexStream(list);
    if (list.Count > 0) {
      var count = list.Count;
      switch (GradientType) {
        case Type.Vertical:
          float bottomY = list[0].position.y;
          float topY = list[0].position.y;
          float y = 0;

          for (int i = count - 1; i >= 1; i--) {
            y = list[i].position.y;
            if (y > topY) {
              topY = y;
            }
            else if (y < bottomY) {
              bottomY = y;
            }
          }
          // Reciprocal of the height, so multiplying turns a y value into its 0..1 position across
          // the element.
          float uiElementHeight = 1 / (topY - bottomY);

          for (int i = count - 1; i >= 0; i--) {
            UIVertex vertex = list[i];
            // Blends from EndColor at the bottom to StartColor at the top; with y from 0 to 100, a
            // vertex at y=50 with Offset 0.5 gets t=0 and so EndColor.
            vertex.color = Color32.Lerp(EndColor, StartColor, (vertex.position.y - bottomY) * uiElementHeight - Offset);
            list[i] = vertex;
          }
          break;

        case Type.Horizontal:
          float left = list[0].position.x;
          float right = list[0].position.x;
          float x = 0;
          for (int i = count - 1; i >= 1; i--) {
            x = list[i].position.x;
            if (x > right) {
              right = x;
            } else if (x < left) {
              left = x;
            }
          }
          float uiElementWidth = 1 /(right - left);

          for (int i = count - 1; i >= 0; i--) {
            UIVertex vertex = list[i];
            // Horizontal runs the other way round: the leftmost vertex gets StartColor.
            vertex.color = Color32.Lerp(StartColor, EndColor, (vertex.position.x - left) * uiElementWidth - Offset);
            list[i] = vertex;
          }
          break;
      }
    }
    vh.AddUIVertexTriangleStream(list);
  }
}
