/*
 * Spreads the glyphs of a sibling Text component horizontally as a UI mesh effect. ModifyMesh
 * takes the triangle-list vertex stream, ModifyVertices moves each glyph's vertices right by a
 * multiple of a per-letter offset, and the result replaces the mesh. Setting spacing to a new
 * value marks the graphic's vertices dirty so the mesh is rebuilt.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI
{
	[AddComponentMenu("UI/Effects/Letter Spacing", 14)]
	public class LetterSpacing : BaseMeshEffect
	{
		[SerializeField]
		private float m_spacing;

		protected LetterSpacing()
		{
		}

		public float spacing
		{
			get
			{
				return m_spacing;
			}
			set
			{
				// An unchanged value returns early so no rebuild is requested.
				if (m_spacing == value)
				{
					return;
				}
				m_spacing = value;
				if (base.graphic != null)
				{
					base.graphic.SetVerticesDirty();
				}
			}
		}
		public override void ModifyMesh(VertexHelper vh)
		{
			if (!IsActive())
			{
				return;
			}
			List<UIVertex> list = new List<UIVertex>();
			vh.GetUIVertexStream(list);
			ModifyVertices(list);
			// Clearing first keeps the shifted triangles from being appended to the old geometry.
			vh.Clear();
			vh.AddUIVertexTriangleStream(list);
		}
		public void ModifyVertices(List<UIVertex> verts)
		{
			if (!IsActive())
			{
				return;
			}
			Text textComponent = GetComponent<Text>();
			if (textComponent == null)
			{
				Debug.LogWarning("LetterSpacing: Missing Text component");
				return;
			}
			string[] lines = textComponent.text.Split('\n');
			// Spacing is in hundredths of the font size; spacing 10 at fontSize 20 gives 2 units
			// per letter.
			float letterOffset = spacing * textComponent.fontSize / 100f;
			float alignmentFactor = 0f;
			int glyphIndex = 0;
			switch (textComponent.alignment)
			{
			case TextAnchor.LowerLeft:
			case TextAnchor.MiddleLeft:
			case TextAnchor.UpperLeft:
				alignmentFactor = 0f;
				break;
			case TextAnchor.LowerCenter:
			case TextAnchor.MiddleCenter:
			case TextAnchor.UpperCenter:
				alignmentFactor = 0.5f;
				break;
			case TextAnchor.LowerRight:
			case TextAnchor.MiddleRight:
			case TextAnchor.UpperRight:
				alignmentFactor = 1f;
				break;
			}
			for (int j = 0; j < lines.Length; j++)
			{
				string line = lines[j];
				// Centred or right lines shift back by half or all of the added width: five
				// letters at offset 2, centred, give 4, so the letters move -4, -2, 0, 2, 4.
				float lineOffset = (line.Length - 1) * letterOffset * alignmentFactor;
				for (int i = 0; i < line.Length; i++)
				{
					// Each glyph takes six consecutive vertices, two triangles, in the stream.
					int index1 = glyphIndex * 6;
					int index2 = glyphIndex * 6 + 1;
					int index3 = glyphIndex * 6 + 2;
					int index4 = glyphIndex * 6 + 3;
					int index5 = glyphIndex * 6 + 4;
					int index6 = glyphIndex * 6 + 5;
					// Stops once the stream holds fewer glyphs than the text has characters.
					if (index6 > verts.Count - 1)
					{
						return;
					}
					UIVertex vert1 = verts[index1];
					UIVertex vert2 = verts[index2];
					UIVertex vert3 = verts[index3];
					UIVertex vert4 = verts[index4];
					UIVertex vert5 = verts[index5];
					UIVertex vert6 = verts[index6];
					Vector3 offset = Vector3.right * (letterOffset * i - lineOffset);
					vert1.position += offset;
					vert2.position += offset;
					vert3.position += offset;
					vert4.position += offset;
					vert5.position += offset;
					vert6.position += offset;
					verts[index1] = vert1;
					verts[index2] = vert2;
					verts[index3] = vert3;
					verts[index4] = vert4;
					verts[index5] = vert5;
					verts[index6] = vert6;
					glyphIndex++;
				}
				// Skips one more glyph slot at each line end, treating the newline as owning six
				// vertices.
				glyphIndex++;
			}
		}
	}
}
