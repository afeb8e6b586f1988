/*
 * Plant-select screen for the current level. Start fills three groups of children: selectable
 * plants (unlocked up to UnlockPlant), preview slots for the picks, and zombie previews cycled
 * from the level's list. A pick fills the first empty slot of plantSelect and the first empty
 * preview. The two stay aligned because a deselect clears the same slot index in both. At five
 * picks the play button appears, and PlayButtonClick hands plantSelect to DataManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SelectPlantUI : MonoBehaviour
{
    [Header("Color & Image")]
    [Space(5)]
    [SerializeField]
    private Color selectColor;
    [SerializeField]
    private Color deselectColor;

    [Header("Game Object")]
    [Space(5)]
    [SerializeField]
    private GameObject versusFX;
    [SerializeField]
    private GameObject playButton;
    [SerializeField]
    private GameObject selectContent;
    [SerializeField]
    private GameObject deselectContent;
    [SerializeField]
    private GameObject zombiePreviewContent;

    [Header("Data Field")]
    [Space(5)]
    [SerializeField]
    private AudioClip epicActionSFX;
    [SerializeField]
    private PlantStorageList plantList;
    [SerializeField]
    private LevelStorageList levelList;

    [Header("Hiden Panel")]
    [SerializeField]
    [Space(2)]
    private GameObject PanelPlantItem;
    [SerializeField]
    private GameObject HelpItem;
    [SerializeField]
    private GameObject HelpUnItem;

    private int unlockPlant;
    private int currentLevel;
    /// <summary>
    /// Picked plant index for each preview slot, or -1 when the slot is empty. It is passed to
    /// DataManager in slot order.
    /// </summary>
    private int[] plantSelect;
    /// <summary>
    /// Picked plant indexes in pick order, used for duplicate checks and the five-plant limit.
    /// </summary>
    private List<int> plantIndex;

    private Text[] textPrice;
    private Image[] imageSelect;
    private Animator[] animatorPlantPreview;
    private Animator[] animatorZombiePreview;

    // Start is called before the first frame update
    void Start()
    {
        // Arrays are sized from child counts: plantSelect and animatorPlantPreview get one entry
        // per deselect child, and imageSelect gets one per select child.
        unlockPlant = DataManager.Instance.UnlockPlant;
        currentLevel = DataManager.Instance.currentLevel;
        // textPrice[i] is read as the price label of select child i, so the Text components must
        // come back in child order.
        textPrice = selectContent.GetComponentsInChildren<Text>();
        plantIndex = new List<int>();
        plantSelect = new int[deselectContent.transform.childCount];
        imageSelect = new Image[selectContent.transform.childCount];
        animatorPlantPreview = new Animator[deselectContent.transform.childCount];
        animatorZombiePreview = new Animator[zombiePreviewContent.transform.childCount];

        // mặc định -1 -> chưa có cây được chọn
        for (int i = 0; i < plantSelect.Length; i++)
        {
            plantSelect[i] = -1;
        }

        // load thông tin hình ảnh cây trong panel chiều lên
        for (int i = 0; i < imageSelect.Length; i++)
        {
            imageSelect[i] = selectContent.transform.GetChild(i).GetComponent<Image>();            
        }

        for (int i = 0; i < animatorPlantPreview.Length; i++)
        {
            animatorPlantPreview[i] = deselectContent.transform.GetChild(i).GetComponent<Animator>();
            animatorPlantPreview[i].SetInteger(AnimatorHashString.index, -1);
        }

        // Wraps around the level's zombie list, so 3 zombies across 5 previews give entries 0, 1,
        // 2, 0, 1. The level must list at least one zombie, since index 0 is always read.
        int loadZombieIndex = 0;
        for (int i = 0; i < animatorZombiePreview.Length; i++)
        {
            if(loadZombieIndex > levelList.level[currentLevel].zombie.Length - 1)
            {
                loadZombieIndex = 0;
            }
            animatorZombiePreview[i] = zombiePreviewContent.transform.GetChild(i).GetComponent<Animator>();
            animatorZombiePreview[i].SetInteger(AnimatorHashString.index, levelList.level[currentLevel].zombie[loadZombieIndex].zombieID);
            loadZombieIndex++;
        }

        // cập nhật dữ liệu UI và AddListener
        for (int i = 0; i < selectContent.transform.childCount; i++)
        {
            // chỉ add những cây đã được mở khóa
            if (i <= unlockPlant)
            {
                AddSelectListener(selectContent.transform.GetChild(i).GetComponent<Button>(), i);
            }

            // thay đổi dữ liệu UI 
            imageSelect[i].sprite = (i <= unlockPlant)? plantList.plant[i].selectButtonUnlock : plantList.plant[i].selectButtonLock;
            // Locked plants show ??? and get no listener. plantList.plant needs an entry for every
            // select child, locked or not.
            textPrice[i].text = (i <= unlockPlant)? plantList.plant[i].consumePrice.ToString() : "???";

        }

        // AddListener để loại bỏ preview cây
        for (int i = 0; i < deselectContent.transform.childCount; i++)
        {
            AddDeselectListener(deselectContent.transform.GetChild(i).GetComponent<Button>(), i);
        }

        // The flag is set as soon as the hint appears, so later visits skip the hint while the
        // flag holds.
        if(!GameUtils.Help_PlantSeleted)
        {
            HelpItem.SetActive(true);
            GameUtils.Help_PlantSeleted = true;
        }
    }

    // click trở về nút!!
    public void BackButtonClick()
    {
        AudioManager.Instance.PlayClickSound();
        SceneManager.LoadScene(2);
    }

    // click bắt đầu game!!
    public void PlayButtonClick()
    {
        DataManager.Instance.SelectPlantDone(plantSelect);
        AudioManager.Instance.PlaySoundEffect(epicActionSFX);
        versusFX.SetActive(true);
    }

    void SelectPlant(int index)
    {
        HelpItem.SetActive(false);
        // Repeat picks and picks beyond five are ignored, though the select hint is still hidden.
        if (!plantIndex.Contains(index) && plantIndex.Count < Config.defaultPlantCount)
        {
            plantIndex.Add(index);
            // Fills the first empty slot. Picks 3, 0, 4 give [3, 0, 4, -1, -1], and after slot 1
            // is deselected the next pick lands in slot 1.
            for (int i = 0; i < plantSelect.Length; i++)
            {
                if (plantSelect[i] == -1)
                {
                    plantSelect[i] = index;
                    break;
                }
            }

            imageSelect[index].color = selectColor;

            UpdatePreviewImage(index);

            // Count equals 5 only on the pick that completes the set, so the play button and panel
            // toggle once.
            if(plantIndex.Count == Config.defaultPlantCount)
            {
                playButton.SetActive(true);
                PanelPlantItem.GetComponent<Animator>().SetBool("hiden", true);
                AudioManager.Instance.PlayClickSound();
            }
            AudioManager.Instance.PlaySelectSound();

            if (!GameUtils.Help_PlantUnSeleted)
            {
                GameUtils.Help_PlantUnSeleted = true;
                HelpUnItem.SetActive(true);
            }
        }
    }

    void DeselectPlant(int index)
    {
        HelpUnItem.SetActive(false);
        // An empty slot holds -1, which is never in plantIndex, so clicking it only hides the
        // hint.
        if (plantIndex.Contains(plantSelect[index]))
        {
            AudioManager.Instance.PlayPlantSound();

            // Checked before the removal, so only dropping out of a full set hides the play button
            // again.
            if (plantIndex.Count == Config.defaultPlantCount)
            {
                playButton.SetActive(false);
                PanelPlantItem.GetComponent<Animator>().SetBool("hiden", false);
            }

            imageSelect[plantSelect[index]].color = deselectColor;

            animatorPlantPreview[index].SetTrigger(AnimatorHashString.deselect);
            animatorPlantPreview[index].SetInteger(AnimatorHashString.index, -1);

            plantIndex.Remove(plantSelect[index]);
            plantSelect[index] = -1;
        }
    }

    void UpdatePreviewImage(int index)
    {
        for (int i = 0; i < animatorPlantPreview.Length; i++)
        {
            if(animatorPlantPreview[i].GetInteger(AnimatorHashString.index) == -1)
            {
                // Plant index i is stored as i + 1, so plant 0 shows as 1, and -1 marks a free
                // preview.
                animatorPlantPreview[i].SetInteger(AnimatorHashString.index, index + 1);
                break;
            }
        }
    }

    void AddSelectListener(Button button,int index)
    {
        button.onClick.AddListener(delegate { SelectPlant(index); });
    }

    void AddDeselectListener(Button button, int index)
    {
        button.onClick.AddListener(delegate { DeselectPlant(index); });
    }
}
