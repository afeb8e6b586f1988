/*
 * Level-select screen. Start labels and enables the buttons up to the saved unlock index. A click
 * stores the level in DataManager, shows the loading panel and animates dots before loading the
 * scene at build index 3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SelectLevelUI : MonoBehaviour
{
    [SerializeField]
    private GameObject levelContent;
    [SerializeField]
    private Sprite unlockLevelButton;

    [SerializeField]
    private GameObject loadingPanel;
    [SerializeField]
    private Text loading;

    private int unlockLevel;
    private Text[] levelText;
    private Image[] levelImage;

    private void Start()
    {
        levelText = levelContent.GetComponentsInChildren<Text>();
        levelImage = levelContent.GetComponentsInChildren<Image>();

        unlockLevel = DataManager.Instance.UnlockLevel;

        // unlockLevel is an inclusive zero-based index: 2 unlocks buttons 0 to 2, labelled 1 to 3.
        // Later buttons keep their sprite and get no listener.
        for (int index = 0; index <= unlockLevel; index++)
        {
            levelText[index].text = (index + 1).ToString();
            levelImage[index].sprite = unlockLevelButton;
            AddListener(levelContent.transform.GetChild(index).GetComponent<Button>(), index);
        }
    }

    /// <summary>
    /// Passing the index as a parameter gives each delegate its own copy. Capturing the for-loop
    /// variable directly would leave every button with its final value.
    /// </summary>
    private void AddListener(Button button, int level)
    {
        button.onClick.AddListener(delegate { SelectLevel(level); });
    }

    private void SelectLevel(int level)
    {
        AudioManager.Instance.PlayClickSound();
        DataManager.Instance.currentLevel = level;
        loadingPanel.SetActive(true);
        StartCoroutine(delayLevel());
    }

    IEnumerator delayLevel()
    {
        loading.text = "Loading";
        // Five 0.8-second waits mean the scene loads 4 seconds after the click.
        yield return new WaitForSeconds(0.8f);
        loading.text = "Loading.";
        yield return new WaitForSeconds(0.8f);
        loading.text = "Loading..";
        yield return new WaitForSeconds(0.8f);
        loading.text = "Loading...";
        yield return new WaitForSeconds(0.8f);
        loading.text = "Loading....";
        yield return new WaitForSeconds(0.8f);
        loading.text = "Loading.....";
        SceneManager.LoadScene(3);
    }

    public void BackButtonClick()
    {
        AudioManager.Instance.PlayClickSound();
        SceneManager.LoadScene(1);
    }
}
