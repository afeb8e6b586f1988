/*
 * Holds the game's shared constants: level and plant defaults, PlayerPrefs key names, animator
 * parameter names, object tags and sorting layer names.
 */
using UnityEngine;

public class Config
{
	#region MY_VARIABLE
	//============================= CONSTANT ===============================
	public const int defaultMaxLevel = 22;
	/// <summary>
	/// This sets the size of GameManager's cooldown array, one entry per selected plant slot.
	/// </summary>
	public const int defaultPlantCount = 5;
	public const int defaultLevelUnlock = 0;
	public const int defaultPlantUnlock = 4;
	public const int defaultRiceFlower = 100;
	/// <summary>
	/// These are the PlayerPrefs keys that DataManager uses for saved progress.
	/// </summary>
	public const string levelDataName = "Level";
	public const string plantDataName = "Plant";
	#endregion
}

/// <summary>
/// Animator parameter names. Some are hashed with Animator.StringToHash, and others are passed as
/// strings to SetTrigger.
/// </summary>
public class AnimatorHashString
{
	public const string index = "Index";
	public const string death = "Death";
	public const string attack = "Attack";
	public const string shovel = "Select";
	public const string buzzer = "Buzzer";
	public const string growUp = "Grow Up";

	public const string deselect = "Deselect";
	public const string movement = "Movement";

	public const string halfDamage = "Half Damage";
	public const string quarterDamage = "Quarter Damage";
}

/// <summary>
/// These are compared against collider.tag in trigger handlers.
/// </summary>
public class TagManager
{
	public const string brain = "Brain";
	public const string plant = "Plant";
	public const string zombie = "Zombie";
	public const string limitZone = "LimitZone";
}

/// <summary>
/// GameManager picks one of the plant layers from a plant's grid row, so rows higher on screen draw
/// on top.
/// </summary>
public class SortingLayerManager
{
	// Plant
	public const string plantTop = "Plant Top";
	public const string plantMidTop = "Plant Mid Top";
	public const string plantMid = "Plant Mid";
	public const string plantMidBottom = "Plant Mid Bottom";
	public const string plantBottom = "Plant Bottom";

	// Zombie
	public const string zombieTop = "Zombie Top";
	public const string zombieMidTop = "Zombie Mid Top";
	public const string zombieMid = "Zombie Mid";
	public const string zombieMidBottom = "Zombie Mid Bottom";
	public const string zombieBottom = "Zombie Bottom";
}
