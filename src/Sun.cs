using UnityEngine;

public class Sun : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
	}

	private void SetPosition(float fTheta, float fPhi)
	{
	}

	private void SetPosition2(float fTime)
	{
	}
}
