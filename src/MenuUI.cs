/*
 * Handles the main menu. It syncs the music and sound buttons to AudioManager's mute state and
 * toggles them on click. On pointer release it hides the play button and turns on the transition
 * object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuUI : MonoBehaviour
{
    private float handUpX;
    private float handDownX;

    [SerializeField]
    private GameObject transition;

    [SerializeField]
    private GameObject playButton;

    [SerializeField]
    private Image musicButton;

    [SerializeField]
    private Image soundButton;

    [SerializeField]
    private Sprite musicOnSprite;

    [SerializeField]
    private Sprite soundOnSprite;

    [SerializeField]
    private Sprite musicOffSprite;

    [SerializeField]
    private Sprite soundOffSprite;

    private void Start()
    {
        Reset();
        Initialize();
    }

    private void Initialize()
    {
        // Sprites follow the mute flags, so the off sprite shows when a channel is muted.
        musicButton.sprite = AudioManager.Instance.MuteMusic ? musicOffSprite : musicOnSprite;
        soundButton.sprite = AudioManager.Instance.MuteSound ? soundOffSprite : soundOnSprite;
    }

    public void ExitGame()
    {
        // Loads by build index, so whichever scene sits at index 5 in build settings is what
        // opens.
        SceneManager.LoadScene(5);
    }

    public void ButtonClick()
    {
        AudioManager.Instance.PlayClickSound();
    }
    
    public void SwitchMusic()
    {
        // Toggling first means the sprite read back below reflects the new mute state.
        AudioManager.Instance.SwitchMusic();
        AudioManager.Instance.PlayClickSound();
        musicButton.sprite = AudioManager.Instance.MuteMusic ? musicOffSprite : musicOnSprite;
    }

    public void SwitchSound()
    {
        AudioManager.Instance.SwitchSound();
        AudioManager.Instance.PlayClickSound();
        soundButton.sprite = AudioManager.Instance.MuteSound ? soundOffSprite : soundOnSprite;
    }

    private void Reset()
    {
        handUpX = 0;
        handDownX = 0;
    }

    /// <summary>
    /// Pointer x is recorded on press and release, and the release starts the transition whatever
    /// the drag distance.
    /// </summary>
    public void PointerDown()
    {
        handDownX = Input.mousePosition.x;
    }

    public void PointerUp()
    {
        handUpX = Input.mousePosition.x;
        playButton.SetActive(false);
        transition.SetActive(true);
    }
}
