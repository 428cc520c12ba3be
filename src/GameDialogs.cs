using UnityEngine;

/// <summary>
/// The level's dialogs, on the MainCamera.
/// </summary>
public class GameDialogs : MonoBehaviour
{
	public GameObject successdialog;

	public void Dia_Success ()
	{
		successdialog.SetActive (true);
	}
}
