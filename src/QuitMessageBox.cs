using UnityEngine;

/// <summary>
/// The box the back key opens; its quit button ends the game.
/// </summary>
public class QuitMessageBox : MonoBehaviour
{
	public void Quit()
	{
		Application.Quit();
	}
}
