using UnityEngine;
using ProBuilder2.Common;

namespace ProBuilder2.Examples {
	/**
	 *	Basic example of rendering/applying vertex colors.
	 */
	public class HueCube : MonoBehaviour
	{
		pb_Object pb;	// this is the pb_Object component attached to this GameObject.

		// Use this for initialization
		void Start ()
		{
			pb = pb_ShapeGenerator.CubeGenerator(Vector3.one);

			// shared indices is an array of groups of vertices that share the same physical space.
			// to distinguish color per face (not vertex), it's easier to only color one vertex per group
			int len = pb.sharedIndices.Length;
			// Hue steps by 360/len, so for i in [0, len) the hues stay below 360. With 8 groups
			// they are 0, 45, ... 315, and no two groups get the same hue.
			Color[] rangeColors = new Color[len];

			for (int i = 0; i < len; i++)
			{
				// pick some arbitrary colors.
				rangeColors[i] = HSVtoRGB((float)i/len * 360f, 1f, 1f);
			}

			/**
			 * Assign the color to it's respective group, similar to casting 
			 * return vert, index to unsimplified space
			 * http://answers.unity3d.com/questions/905090/can-you-explain-casting-returns-unsimplified-space.html
			 */
			
			// the colors of the pb_Object
			Color[] colors = pb.colors;

			// necessary to iterate all of the shared indices, as there may be multiple groups of vertices being assigned different colors.
			for (int i = 0; i < pb.sharedIndices.Length; i++)
			{
				int[] indices = pb.sharedIndices[i].array;

				for (int j = 0; j < indices.Length; j++)
				{
					// Every vertex in a shared group gets the same color, so each cube corner
					// shows one hue on all the faces that meet there.
					colors[indices[j]] = rangeColors[i];
				}
			}

			/**
			 * Apply colors to the pb_Object
			 */
			pb.SetColors(colors);

			// finally, update the mesh.
			pb.Refresh();
		}

		// http://wiki.unity3d.com/index.php/HSBColor
		private static Color HSVtoRGB(float h, float s, float v)
		{
			// Zero saturation is a grey, so the hue sector math is skipped.
			if( s == 0 )
				return new Color(v,v,v, 1f);
	        
			// Splits the hue into a 60 degree sector i and a fraction f within it. For example, h
			// = 90 gives 1.5, so i = 1 and f = 0.5.
			h/=60;
			float i = Mathf.Floor( h );
			float f = h-i;
			float p = v*(1-s);
			float q = v*(1-s*f);
			float t = v*(1-s*(1-f));
	        
			float r,g,b;
			switch( (int)i )
			{
				case 0: r = v; g = t; b = p; break;
				case 1: r = q; g = v; b = p; break;
				case 2: r = p; g = v; b = t; break;
				case 3: r = p; g = q; b = v; break;
				case 4: r = t; g = p; b = v; break;
				// The default branch handles sector 5, the magenta-to-red range.
				default: r = v; g = p; b = q; break;
			}
	        
			return new Color(r,g,b, 1f);
		}
	}
}
