/*
 * Configures the attached LineRenderer once in Start, then moves its vertices along a scrolling
 * sine wave every frame.
 */
using UnityEngine;

public class LineRendererTest : MonoBehaviour {
	public Color c1 = Color.yellow;
	public Color c2 = Color.red;
	public int lengthOfLineRenderer = 20;
	
	public void Start() {
		LineRenderer lineRenderer = gameObject.GetComponent<LineRenderer>();
		lineRenderer.material = new Material(Shader.Find("Particles/Additive"));
		lineRenderer.SetColors(c1, c2);
		lineRenderer.SetWidth(0.2f, 0.2f);
		lineRenderer.SetVertexCount(lengthOfLineRenderer);
	}
	
	public void Update() {
		LineRenderer lineRenderer = gameObject.GetComponent<LineRenderer>();
		
		for( int i = 0; i<lengthOfLineRenderer; i++ ) {
			// Vertices sit 0.5 units apart on x, so 20 vertices span x from 0 to 9.5. Adding
			// Time.time shifts the sine phase each frame, which makes the wave scroll.
			Vector3 vertexPosition = new Vector3( i*0.5f, Mathf.Sin(i+ Time.time), 0);
			lineRenderer.SetPosition(i, vertexPosition);
		}
	}
}
