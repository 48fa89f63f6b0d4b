using UnityEngine;

/// <summary>
/// The box the back key opens; its quit button saves the game and ends it.
/// </summary>
public class QuitMessageBox : MonoBehaviour
{
	public void Quit()
	{
		GameObject.Find("GameApplication").GetComponent<Main>().Save();
		Application.Quit();
	}
}
