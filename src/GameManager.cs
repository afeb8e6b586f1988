/*
 * Runs one level: the planting grid, rice-flower currency, plant cooldowns, pause, win/lose and
 * reward ads. Start must call Initialize, PlantSetup and then FloorSetup in that order. PlantSetup
 * reads the selection loaded by Initialize, and FloorSetup builds the cell size and floor origin
 * that every cell calculation uses. Selecting a plant stores its slot in currentSelectPlant. The
 * value selectPlantIndex.Length means nothing is selected, and a floor click plants only when a
 * real slot is selected and the cell is empty.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class GameManager : MonoBehaviour 
{
	#region SINGLETON
	
	private static GameManager instance = null;
	public static GameManager Instance	{get { return instance; }}
	#endregion
	
	#region MY_VARIABLE
	
	// Private Variable
	private bool pause;
	/// <summary>
	/// This is indexed by slot, not by plant-list entry. It is sized to Config.defaultPlantCount.
	/// </summary>
	private bool[] cooldown;
	private int currentLevel;
	private int levelUnlocked;
	private int plantUnlocked;
	private int currentRiceFlower;
	private int currentSelectPlant;
	private int[] selectPlantIndex;
	private Vector3 position;
	private Transform origin;
	private RaycastHit2D hit;
	private SpriteRenderer previewSprite;
	/// <summary>
	/// Maps a row-major cell index to the plant object in that cell. A key present here blocks
	/// planting in that cell.
	/// </summary>
	private Dictionary<int, GameObject> planted;
	private RewardBasedVideoAd rewardAds;
	
	// SerializeField Variable
	[SerializeField]
	private int floorWidth;
	[SerializeField]
	private int floorHeight;
	[SerializeField]
	private float raycastDistance;
	[SerializeField]
	private GameUI gameUI;
	[SerializeField]
	public Transform finalPosition;
	[SerializeField]
	private GameObject preview;
	[SerializeField]
	private LayerMask floorLayer;
	[SerializeField]
	private Sprite shovelPreviewImage;
	[SerializeField]
	private Animator flowerTextAnimator;
	[SerializeField]
	private BoxCollider2D floorCollider;
	[SerializeField]
	private PlantStorageList plantStorageList;
	[SerializeField]
	private GameObject btnGift;

	[SerializeField]
	private AudioClip loserSFX;
	[SerializeField]
	private AudioClip winnerSFX;
	[SerializeField]
	private AudioClip shovelSFX;
	[SerializeField]
	private AudioClip buzzerSFX;
	
	// Public Variable
	[HideInInspector]
	public float cellWidth;
	[HideInInspector]
	public float cellHeight;
	#endregion
		
	#region MY_METHOD
	
	/// <summary>
	/// A second GameManager destroys itself. Unlike AudioManager, this instance does not persist
	/// across scenes.
	/// </summary>
	private void Awake()
	{
		if(instance == null)
		{
			instance = this;
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	public void HideEffectGift()
	{
		btnGift.SetActive(false);
	}
	
	public void ShowEffectGift()
	{
		btnGift.SetActive(true);
	}
	
	public void ShowReward()
	{
		AddRiceFlower(200);
	}
	
	private void Start()
	{
		Initialize();
		PlantSetup();
		FloorSetup();
		
		// The gift button is shown only if the reward video has already loaded when the level
		// starts.
		if(AdvertisementManager.instance.rewardBasedVideoAd.IsLoaded())
		{
			ShowEffectGift();
		}
	}
	
	private void Initialize()
	{
		pause = false;
		currentLevel = DataManager.Instance.currentLevel;
		levelUnlocked = DataManager.Instance.UnlockLevel;
		plantUnlocked = DataManager.Instance.UnlockPlant;
		selectPlantIndex = DataManager.Instance.plantIndex;
		previewSprite = preview.GetComponent<SpriteRenderer>();
		gameUI.ShowHelp();
	}
	
	private void PlantSetup()
	{
		currentRiceFlower = Config.defaultRiceFlower;
		gameUI.UpdateRiceFlowerText(currentRiceFlower);
		cooldown = new bool[Config.defaultPlantCount];
		planted = new Dictionary<int, GameObject>();
		// Setting the selection to the slot count means nothing is selected.
		currentSelectPlant = selectPlantIndex.Length;
	}
	
	private void FloorSetup()
	{
		// For example, a floor collider of size 9×5 with floorWidth 9 and floorHeight 5 gives 1×1
		// cells.
		cellWidth = floorCollider.size.x/floorWidth;
		cellHeight = floorCollider.size.y/floorHeight;
		origin = new GameObject("Floor Origin").transform;
		// The origin sits at the floor's bottom-left corner, so local coordinates measured from it
		// are never negative inside the floor.
		float xPosition = floorCollider.bounds.center.x - floorCollider.size.x/2;
		float yPosition = floorCollider.bounds.center.y - floorCollider.size.y/2;
		origin.position = new Vector3(xPosition, yPosition);
   	}
	
	private void CreatePlant(Vector3 position, int cell)
	{
		gameUI.HidenHelp();
		// The price was checked in SelectPlant, not here. The amount is subtracted below, after
		// the plant is spawned.
		GameObject plantObject = SmartPool.Spawn(plantStorageList.plant[selectPlantIndex[currentSelectPlant]].prefab, position, Quaternion.identity);
		SpriteRenderer spriteRenderer = plantObject.GetComponent<SpriteRenderer>();
		spriteRenderer.sortingLayerName = PlantLayerCalculate(cell);
		// Add throws if the cell is already used. OnPointerClick checks ContainsKey before calling
		// this method.
		planted.Add(cell, plantObject);
		cooldown[currentSelectPlant] = true;
		currentRiceFlower -= plantStorageList.plant[selectPlantIndex[currentSelectPlant]].consumePrice;
		gameUI.PlantCooldown(currentSelectPlant, plantStorageList.plant[selectPlantIndex[currentSelectPlant]].cooldown);
		gameUI.UpdateRiceFlowerText(currentRiceFlower);
		currentSelectPlant = selectPlantIndex.Length;
		AudioManager.Instance.PlayPlantSound();
	}
	
	private string PlantLayerCalculate(int cell)
	{
		// The row is the cell index divided by floorWidth. With floorWidth 9, cell 21 is in row 2
		// and gets plantMid. Rows beyond 4 get "Default".
		int zPosition = cell/floorWidth;
		switch(zPosition)
		{
			case 0:
				return SortingLayerManager.plantBottom;
			case 1:
				return SortingLayerManager.plantMidBottom;
			case 2:
				return SortingLayerManager.plantMid;
			case 3:
				return SortingLayerManager.plantMidTop;
			case 4:
				return SortingLayerManager.plantTop;
			default:
				return "Default";
		}
	}
	
	private int CellCalculate(Vector3 mousePosition)
	{
		// The value is truncated toward zero and then made absolute. For example, local (3.4, 2.7)
		// with 1×1 cells and floorWidth 9 gives 9 * 2 + 3 = 21.
		int xCell = Mathf.Abs((int)(mousePosition.x/cellWidth));
		int yCell = Mathf.Abs((int)(mousePosition.y/cellHeight));
		return floorWidth * yCell + xCell;
	}
	
	private Vector3 PositionCalculate(Vector3 mousePosition)
	{
		// The point is snapped to its cell's centre in local space and converted back to world
		// space. For example, (3.4, 2.7) becomes (3.5, 2.5).
		float xPosition = (int)(mousePosition.x/cellWidth) * cellWidth + cellWidth/2;
		float yPosition = (int)(mousePosition.y/cellHeight) * cellHeight + cellHeight/2;
		return origin.TransformPoint(new Vector3(xPosition, yPosition, 0));
	}
	
	public void OnPointerClick(Vector3 mousePosition)
   	{
		int cell = CellCalculate(origin.InverseTransformPoint(mousePosition));
		if(!(planted.ContainsKey(cell)) && currentSelectPlant < selectPlantIndex.Length)
		{
			position = PositionCalculate(origin.InverseTransformPoint(mousePosition));
			CreatePlant(position, cell);
		}
   	}
	
	public void SelectPlant(int index)
	{
		// A slot on cooldown or one the player cannot afford is refused with a buzzer and the
		// currency-text animation, and the selection is left unchanged.
		if(cooldown[index] || currentRiceFlower < plantStorageList.plant[selectPlantIndex[index]].consumePrice)
		{
			AudioManager.Instance.PlaySoundEffect(buzzerSFX);
			flowerTextAnimator.SetTrigger(AnimatorHashString.buzzer);
			return;
		}
		currentSelectPlant = index;
		previewSprite.sprite = plantStorageList.plant[selectPlantIndex[index]].previewImage;
		DragPreview();
		preview.SetActive(true);
		AudioManager.Instance.PlaySelectSound();
		gameUI.ShowDragHelp();
	}
	
	public void SelectShovel()
	{
		AudioManager.Instance.PlaySoundEffect(shovelSFX);
		gameUI.UpdateShovelImage(false);
		previewSprite.sprite = shovelPreviewImage;
		DragPreview();
		preview.SetActive(true);
	}
	
	public void DeselectShovel()
	{
		Vector3 worldMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		hit = Physics2D.Raycast(worldMousePosition, Vector2.zero, raycastDistance, floorLayer);
		// The shovel removes only a planted cell under a floor hit. The preview is cleared and the
		// shovel image restored either way.
		if(hit.collider != null)
		{
			int cell = CellCalculate(origin.InverseTransformPoint(worldMousePosition));
			if(planted.ContainsKey(cell))
			{
				CleanerPlant(cell);
			}
		}
		preview.transform.position = Vector3.zero;
		preview.SetActive(false);
		gameUI.UpdateShovelImage(true);
	}
	
	public void CleanerPlant(int cell)
	{
		// The indexer throws for an empty cell, so callers check ContainsKey first.
		Destroy(planted[cell]);
		planted.Remove(cell);
		AudioManager.Instance.PlayPlantSound();
	}
	
	public void PlantDestroy(Vector3 position)
	{
		// Plants are placed at cell centres, so their position maps back to the same cell. Remove
		// on a missing key does nothing.
		int cell = CellCalculate(origin.InverseTransformPoint(position));
		planted.Remove(cell);
	}
	
	public void DeselectPlant()
	{
		Vector3 worldMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		hit = Physics2D.Raycast(worldMousePosition, Vector2.zero, raycastDistance, floorLayer);
		// Releasing over the floor plants through the same path as a click. The selection is
		// cleared afterwards whether or not a plant was placed.
		if(hit.collider != null)
		{
			OnPointerClick(hit.point);
		}
		currentSelectPlant = selectPlantIndex.Length;
		previewSprite.sprite = null;
		preview.transform.position = Vector3.zero;
		preview.SetActive(false);
	}
	
	public void DragPreview()
	{
		Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		preview.transform.position = new Vector3(mousePos.x, mousePos.y, 0);
	}
	
	public void PlantCooldownDone(int index)
	{
		cooldown[index] = false;
	}
	
	public void AddRiceFlower(int value)
	{
		currentRiceFlower += value;
		gameUI.UpdateRiceFlowerText(currentRiceFlower);
	}
	
	public void PauseGame()
	{
		pause = !pause;
		// A time scale of 0 freezes time-based updates until the next toggle.
		Time.timeScale = pause ? 0 : 1;
		AudioManager.Instance.PlayClickSound();
	}
	
	public void LoadScene(int sceneBuildIndex)
	{
		// Loser and Winner leave time stopped, so it is restored before the new scene loads.
		if(pause)
		{
			Time.timeScale = 1;
		}
		AudioManager.Instance.PlayClickSound();
		SceneManager.LoadScene(sceneBuildIndex);
	}
	
	public void NextAndReplay()
	{
		// On the last level the victory panel replaces a scene load. Otherwise scene 3 loads after
		// an ad attempt whose exceptions are swallowed.
		if(currentLevel == Config.defaultMaxLevel - 1)
		{
			gameUI.ShowVictoryPanel();
		}
		else
		{
			try
			{
				MyAdvertisement.ShowFullNormal();
			}
			catch
			{
				
			}
			LoadScene(3);
		}
	}
	
	public void Loser()
	{
		pause = true;
		Time.timeScale = 0;
		gameUI.ShowLoserDialog();
		AudioManager.Instance.PlaySoundEffect(loserSFX);
	}
	
	public void Winner()
	{
		pause = true;
		Time.timeScale = 0;
		// For example, winning level 4 with levelUnlocked 4 and plantUnlocked 4 saves UnlockLevel
		// 5. It also saves UnlockPlant 5 if plant[5].unlockLevel is 5. The Length - 1 check keeps
		// plantUnlocked + 1 inside the array.
		if(currentLevel < Config.defaultMaxLevel - 1)
		{
			DataManager.Instance.currentLevel = currentLevel + 1;
			if(currentLevel + 1 > levelUnlocked)
			{
				DataManager.Instance.UnlockLevel = currentLevel + 1;
				if(plantUnlocked < plantStorageList.plant.Length - 1
				   && plantStorageList.plant[plantUnlocked + 1].unlockLevel == currentLevel + 1)
				{
					DataManager.Instance.UnlockPlant = plantUnlocked + 1;
				}
			}
		}
		gameUI.ShowWinnerDialog();
		AudioManager.Instance.PlaySoundEffect(winnerSFX);
	}
	
	public void ShowGiftPanel()
	{
		gameUI.GiftEvent();
	}
	
	public void OkShowReward()
	{
		AdvertisementManager.instance.rewardBasedVideoAd.Show();
	}
	#endregion
}
