/*
 * Keeps progress across scenes. The chosen level and selected plants are held in memory, and the
 * unlocked level and plant counts are saved in PlayerPrefs.
 */
using UnityEngine;

public class DataManager : Singleton<DataManager>
{
	[HideInInspector]
	public int currentLevel;
	[HideInInspector]
	public int[] plantIndex;
	
	//===============================PROPERTY===================================
	
	public int UnlockLevel
	{
		get
		{
			// On the first read, the default is written to PlayerPrefs, so the key exists
			// afterwards.
			if(!PlayerPrefs.HasKey(Config.levelDataName))
			{
				PlayerPrefs.SetInt(Config.levelDataName, Config.defaultLevelUnlock);
			}
			return PlayerPrefs.GetInt(Config.levelDataName);
		}
		set
		{
			PlayerPrefs.SetInt(Config.levelDataName, value);
		}
	}

	public int UnlockPlant
	{
		get
		{
			if(!PlayerPrefs.HasKey(Config.plantDataName))
			{
				PlayerPrefs.SetInt(Config.plantDataName, Config.defaultPlantUnlock);
			}
			return PlayerPrefs.GetInt(Config.plantDataName);
		}
		set
		{
			PlayerPrefs.SetInt(Config.plantDataName, value);
		}
	}
	
	//=================================MY_METHOD================================

	public void SelectPlantDone(int[] index)
	{
		// GameManager reads this array as a map from slot index to a position in its plant list.
		plantIndex = index;
	}
}
