// Stand-in for ProBuilder (ProBuilder2.Common), which no registry serves: a cube shape with its
// vertices, the groups of vertices that share a corner, and a colour for each vertex. There is no
// renderer, so Refresh has no mesh to rebuild.
using System.Linq;
using UnityEngine;

namespace ProBuilder2.Common
{
	public class pb_IntArray
	{
		public int[] array;
	}

	public class pb_Object : MonoBehaviour
	{
		public Vector3[] vertices;
		public pb_IntArray[] sharedIndices;
		Color[] vertexColors;

		public Color[] colors { get { return (Color[])vertexColors.Clone(); } }

		public void SetColors(Color[] colors)
		{
			vertexColors = (Color[])colors.Clone();
		}

		public void Refresh()
		{
		}
	}

	public static class pb_ShapeGenerator
	{
		// The corners of each face, a corner's bits 1, 2 and 4 standing for +x, +y and +z.
		static readonly int[][] faces = {
			new[] { 0, 1, 3, 2 }, new[] { 4, 5, 7, 6 }, new[] { 0, 1, 5, 4 },
			new[] { 2, 3, 7, 6 }, new[] { 0, 2, 6, 4 }, new[] { 1, 3, 7, 5 }
		};

		/// <summary>
		/// A new object holding a cube of that size about its origin: four vertices a face.
		/// </summary>
		public static pb_Object CubeGenerator(Vector3 size)
		{
			int[] corners = faces.SelectMany(f => f).ToArray();
			pb_Object pb = new GameObject("Cube").AddComponent<pb_Object>();
			pb.vertices = corners.Select(c => new Vector3(
				((c & 1) != 0 ? 0.5f : -0.5f) * size.x,
				((c & 2) != 0 ? 0.5f : -0.5f) * size.y,
				((c & 4) != 0 ? 0.5f : -0.5f) * size.z)).ToArray();
			pb.sharedIndices = Enumerable.Range(0, pb.vertices.Length)
				.GroupBy(i => pb.vertices[i])
				.Select(g => new pb_IntArray { array = g.ToArray() }).ToArray();
			pb.SetColors(Enumerable.Repeat(Color.white, pb.vertices.Length).ToArray());
			return pb;
		}
	}
}
