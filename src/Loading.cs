/*
 * Shows a scripted loading bar that counts from 1 to 100 percent, one step every 0.05 s (about 5
 * s), then activates the intro object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{   
    [SerializeField]
    private Text loadingText;

    [SerializeField]
    private Image potionLoading;

    [SerializeField]
    private GameObject introPig;

    /// <summary>
    /// Indexed 0 to 4 at 20, 40, 60, 80 and 100 percent, so this array and potionSprite need at
    /// least five entries.
    /// </summary>
    [SerializeField]
    private Color[] switchColor;

    [SerializeField]
    private Sprite[] potionSprite;

    private void Start()
    {
        StartCoroutine(LoadingFake());
    }
    IEnumerator LoadingFake()
    {
        int progress=0;
        while(progress<100)
        {
            progress++;
            // Only the five milestone values change colour and sprite, while the text updates
            // every step.
            switch(progress)
            {
                case 20: loadingText.color = switchColor[0]; potionLoading.sprite = potionSprite[0]; break;
                case 40: loadingText.color = switchColor[1]; potionLoading.sprite = potionSprite[1]; break;
                case 60: loadingText.color = switchColor[2]; potionLoading.sprite = potionSprite[2]; break;
                case 80: loadingText.color = switchColor[3]; potionLoading.sprite = potionSprite[3]; break;
                case 100: loadingText.color = switchColor[4]; potionLoading.sprite = potionSprite[4]; break;
                default: break;
            }
            loadingText.text = progress.ToString() + "%";
            yield return new WaitForSeconds(0.05f);
        }
        introPig.SetActive(true);
    }
}
