/*
 * Handles the local player's pause menu, tab menu and cursor, and freezes the first-person
 * controller when the game ends. Start spawns the tab menu under the scene's Canvas and looks up
 * InGameMenu. Update reads keys only after SetOwned, so remote copies ignore input. Escape toggles
 * the pause menu together with the controller, and the cursor is freed only while menuOn is true.
 */
using UnityEngine;

[System.Serializable]
public class InGameMenuHelper : MonoBehaviour
{
    public GameObject inGameMenu;
    public bool menuOn;
    public bool gameOver;
    public GameObject deathCam;
    public bool owned;
    public GameObject tabMenu;
    public GameObject tabMenuPrefab;
    private UnityStandardAssets.Characters.FirstPerson.FirstPersonController fpsCont;
    public virtual void Start()
    {
        this.tabMenu = GameObject.Instantiate(this.tabMenuPrefab);
        this.tabMenu.transform.SetParent(GameObject.Find("Canvas").transform, false);
        this.inGameMenu = GameObject.Find("InGameMenu");
        // This must sit on a child of the object carrying the FirstPersonController, so
        // transform.parent cannot be null.
        this.fpsCont = this.transform.parent.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>();
    }

    public virtual void Update()
    {
        if (this.owned)
        {
            if (Input.GetKeyDown(KeyCode.Escape) && !this.gameOver)
            {
                this.menuOn = !this.menuOn;
                if (this.menuOn)
                {
                    this.inGameMenu.SendMessage("ChangeToMenu", 0);
                    this.fpsCont.enabled = false;
                }
                else
                {
                    this.inGameMenu.SendMessage("DeactivateAll");
                    this.fpsCont.enabled = true;
                }
            }

            // The else branch hides the tab menu on every frame Tab is not held, so releasing the
            // key closes it.
            if (Input.GetKey(KeyCode.Tab) && !this.menuOn && !this.gameOver)
            {
                this.tabMenu.SetActive(true);
            }
            else
            {
                this.tabMenu.SetActive(false);
            }

            if (this.menuOn)
            {
                Cursor.visible = true;
                Cursor.lockState = CursorLockMode.None;
            }
            else
            {
                Cursor.visible = false;
                Cursor.lockState = CursorLockMode.Locked;
            }
        }
    }

    public virtual void TurnOnPlayer()
    {
        this.menuOn = false;
        this.fpsCont.enabled = true;
    }

    public virtual void SetOwned()
    {
        this.owned = true;
    }

    /// <summary>
    /// Setting gameOver stops Escape and Tab, and setting menuOn keeps the cursor free after the
    /// game ends.
    /// </summary>
    public virtual void TurnOffPlayer()
    {
        this.menuOn = true;
        this.fpsCont.enabled = false;
        this.gameOver = true;
        this.GetComponent<Camera>().enabled = false;
        this.GetComponent<AudioListener>().enabled = false;
    }

    public virtual void ActivateWinCam()
    {
        this.deathCam.SetActive(true);
    }

    public virtual void Main()
    {
    }
}
