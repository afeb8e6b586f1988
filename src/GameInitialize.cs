/*
 * Loads a scene by build index and can show a full-screen ad first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameInitialize : MonoBehaviour
{
	// SerializeField Variable
	[SerializeField]
	private bool loadAdvertisement;
	[SerializeField]
	private GameObject activeObject;

	//===============================MY_METHOD==================================

	public void LoadLevel(int level)
	{
		// Any exception from the ad call is swallowed, so the scene load always happens.
		try
		{
			if(loadAdvertisement)
			{
				MyAdvertisement.ShowFullNormal();
			}
		}
		catch
		{
			
		}
		SceneManager.LoadScene(level);
	}

	public void ActiveObject()
	{
		activeObject.SetActive(true);
	}
}
