/*
 * Adds a LineRenderer in Awake, then every frame rewrites its vertices as points at radius 3
 * around the object's x and y, with z fixed at 0.
 */
using UnityEngine;

public class DrawCircle : MonoBehaviour
{

		private int size;
		private LineRenderer lineRenderer;
		float theta_scale = 0.01f;             
		float radius = 3.0f;

		void Awake ()
		{                

				float sizeValue = (2.0f * Mathf.PI) / theta_scale;

				// 2π/0.01 is about 628.3, which truncates to 628, and the increment makes 629
				// vertices.
				size = (int)sizeValue;
				size++;

				lineRenderer = gameObject.AddComponent<LineRenderer> ();
				lineRenderer.material = new Material (Shader.Find ("Particles/Additive"));
				lineRenderer.SetWidth (0.02f, 0.02f);
                lineRenderer.SetVertexCount (size);

		}

		void Update ()
		{
				float theta = 0f;

				for (int i = 0; i < size; i++) {
						// Theta grows before each point is placed, so vertex 0 sits about 0.0628
						// radians past zero.
						theta += (2.0f * Mathf.PI * theta_scale);
						float x = radius * Mathf.Cos (theta);
						float y = radius * Mathf.Sin (theta);
						x += gameObject.transform.position.x;
						y += gameObject.transform.position.y;
						Vector3 pos = new Vector3 (x, y, 0);
						lineRenderer.SetPosition (i, pos);
				}
		}

}
