using UnityEngine;

/// <summary>
/// A picture of a control: a quad of m_width x m_height whose lower left corner is the object's
/// position.
/// </summary>
public class Image : MonoBehaviour
{
	public float m_width;
	public float m_height;

	public Rect Rect
	{
		get { return new Rect(0f, 0f, m_width, m_height); }
	}

	public Rect GetRectInWorld()
	{
		return new Rect(transform.position.x, transform.position.y, m_width, m_height);
	}

	public void SetColor(Color color)
	{
		renderer.material.color = color;
	}

	/// <summary>
	/// Gives the picture the renderer of its quad.
	/// </summary>
	public void CreateQuad()
	{
		if (null == renderer) gameObject.AddComponent<MeshRenderer>();
	}
}
