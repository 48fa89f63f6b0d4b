/*
 * Draws a yellow wire cube, 10 units per side, around this object in the editor's Scene view.
 */
using UnityEngine;

public class DrawGizmo : MonoBehaviour
{
    public void OnDrawGizmos()
    {
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireCube(gameObject.transform.position, new Vector3 (10, 10, 10));        
    }
}
