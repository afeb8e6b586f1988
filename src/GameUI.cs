/*
 * Drives the in-game HUD. On wake it fills each seed slot under the select panel with the icon and
 * price of the plant picked in DataManager.plantIndex. Other scripts then push shovel, rice flower
 * and zombie-progress updates and open the end panels. Plant cooldowns run as coroutines that
 * drain a slot's overlay and then report the slot index to GameManager.PlantCooldownDone.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GameUI : MonoBehaviour
{
    [SerializeField]
    private Image shovelImage;

    [SerializeField]
    private Slider zombieSlider;

    [SerializeField]
    private Text riceFlowerText;

    [SerializeField]
    private GameObject loserPanel;

    [SerializeField]
    private GameObject winnerPanel;

    [SerializeField]
    private GameObject selectPanel;

    [SerializeField]
    private GameObject victoryPanel;

    [SerializeField]
    private GameObject giftPanel;

    [SerializeField]
    private AudioClip transitionSFX;

    [SerializeField]
    private PlantStorageList plantList;

    [SerializeField]
    private GameObject HelpItem;

    /// <summary>
    /// Slot i shows plantList.plant[plantIndex[i]], so this array needs at least as many entries as
    /// the select panel has children.
    /// </summary>
    private int[] plantIndex;
    private Text[] priceText;
    private Image[] plantIcon;
    private Image[] overlayCooldown;

    private void Awake()
    {
        plantIcon = new Image[selectPanel.transform.childCount];
        overlayCooldown = new Image[selectPanel.transform.childCount];
        // Texts come back in hierarchy order, so slot i's price is the i-th Text found under the
        // panel.
        priceText = selectPanel.GetComponentsInChildren<Text>();
        for (int i = 0; i < overlayCooldown.Length; i++)
        {
            // Each slot is expected to hold its icon at child 0 and its cooldown overlay at child
            // 1's child 1, and a different layout breaks these lookups.
            overlayCooldown[i] = selectPanel.transform.GetChild(i).GetChild(1).GetChild(1).GetComponent<Image>();
        }
        for (int i = 0; i < plantIcon.Length; i++)
        {
            plantIcon[i] = selectPanel.transform.GetChild(i).GetChild(0).GetComponent<Image>();
        }
        plantIndex = DataManager.Instance.plantIndex;
        for (int i = 0; i < plantIcon.Length; i++)
        {
            plantIcon[i].sprite = plantList.plant[plantIndex[i]].selectIcon;
            priceText[i].text = plantList.plant[plantIndex[i]].consumePrice.ToString();
        }
        AudioManager.Instance.PlaySoundEffect(transitionSFX);
    }

    public void UpdateShovelImage(bool value)
    {
        shovelImage.enabled = value;
    }

    public void UpdateRiceFlowerText(int value)
    {
        riceFlowerText.text = value.ToString();
    }

    public void PlantCooldown(int index, int time)
    {
        StartCoroutine(Cooldown(index, time));
    }

    /// <summary>
    /// Starts the overlay full, then every 0.2 s sets fill to timeLeft/time before taking off 0.2.
    /// With time 1 the fills run 1, 0.8, 0.6, 0.4, 0.2 over about a second before the slot is
    /// reported ready.
    /// </summary>
    private IEnumerator Cooldown(int index, float time)
    {
        overlayCooldown[index].fillAmount = 1;
        float timeLeft = time;
        while (timeLeft > 0)
        {
            yield return new WaitForSeconds(0.2f);
            overlayCooldown[index].fillAmount = timeLeft / time;
            timeLeft -= 0.2f;
        }
        GameManager.Instance.PlantCooldownDone(index);
    }

    public void HidenHelp()
    {
        HelpItem.SetActive(false);
    }

    public void ShowHelp()
    {
        // The static flag lets this prompt appear only once per app run, even across scenes.
        if (!GameUtils.Help_PlantUI)
        {
            GameUtils.Help_PlantUI = true;
            HelpItem.SetActive(true);
        }
    }

    public void ShowDragHelp()
    {
        HelpItem.GetComponent<Animator>().SetTrigger("drag");
    }

    public void UpdateZombieSlider(float value)
    {
        zombieSlider.value = value;
    }

    public void ShowVictoryPanel()
    {
        // Hides the winner dialog so the victory panel replaces it.
        winnerPanel.SetActive(false);
        victoryPanel.SetActive(true);
    }

    public void ShowLoserDialog()
    {
        loserPanel.SetActive(true);
    }

    public void ShowWinnerDialog()
    {
        winnerPanel.SetActive(true);
    }

    public void GiftEvent()
    {
        giftPanel.SetActive(true);
    }
}
