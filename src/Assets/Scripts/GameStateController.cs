/*
 * Holds a networked round's chore list and win state. ChooseChores picks chores at random, fills
 * the list UI and tells each chore object its slot. It mirrors each pick to other clients through
 * a buffered RPC, so players who join later rebuild the same list. ToggleChore and
 * CheckChoreCompletion track which slots are done. The win methods end the game once by switching
 * off both player cameras and showing the winner's view and a menu.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class GameStateController : MonoBehaviour
{
    public GameObject inGameMenu;
    public GameObject[] clocks;
    public bool choresDone;
    public DishwareCount dishHolder;
    public GameObject smokeDetector;
    public bool gameOver;
    public float time;
    public GameObject inGameUI;
    public AudioSource radio;
    public GameObject[] notes;
    public GameObject[] possibleChores;
    public GameObject[] choreObjects;
    public bool[] completedChores;
    public string[] choreTexts;
    public int choresToDo;
    public Text[] textObj;
    public Text[] strikeThrough;
    public int[] lines;
    public PhotonView netView;
    public virtual void Start()
    {
        this.netView = this.GetComponent<PhotonView>();
        // Only these two arrays are sized here. textObj and strikeThrough need at least choresToDo
        // entries, and lines needs one entry per possible chore.
        this.choreObjects = new GameObject[this.choresToDo];
        this.completedChores = new bool[this.choresToDo];
    }

    /// <summary>
    /// Only the first win call has effect. A later DadWins passes to BabyWins, which returns
    /// because gameOver is already true.
    /// </summary>
    public virtual void DadWins()
    {
        if (!this.gameOver)
        {
            GameObject.Find("BabyCam").SendMessage("TurnOffPlayer");
            GameObject.Find("DadCam").SendMessage("TurnOffPlayer");
            GameObject.Find("DadCam").SendMessage("ActivateWinCam");
            this.inGameMenu.SendMessage("ChangeToMenu", 1);
            this.DisableInGameUI();
            this.gameOver = true;
        }
        else
        {
            this.BabyWins();
        }
    }

    public virtual void BabyWins()
    {
        if (!this.gameOver)
        {
            GameObject.Find("BabyCam").SendMessage("TurnOffPlayer");
            GameObject.Find("DadCam").SendMessage("TurnOffPlayer");
            GameObject.Find("BabyCam").SendMessage("ActivateWinCam");
            this.inGameMenu.SendMessage("ChangeToMenu", 2);
            this.DisableInGameUI();
            this.gameOver = true;
        }
    }

    public virtual void StartClocks()
    {
        for (int i = 0; i < this.clocks.Length; i++)
        {
            this.clocks[i].SendMessage("StartTime");
        }

        this.radio.spatialBlend = 1;
        this.radio.volume = 0.7F;
    }

    public virtual void ChooseChores()
    {
        for (int i = 0; i < this.choresToDo; i++)
        {
            // Integer Random.Range excludes the upper bound, so randomChore is a valid index. The
            // same chore can fill more than one slot.
            int randomChore = UnityEngine.Random.Range(0, this.possibleChores.Length);
            this.choreObjects[i] = this.possibleChores[randomChore];
            this.textObj[i].text = this.choreTexts[randomChore];
            for (int j = 0; j < this.lines[randomChore]; j++)
            {
                this.strikeThrough[i].text = this.strikeThrough[i].text + "______________________";
            }

            this.strikeThrough[i].gameObject.SetActive(false);
            this.choreObjects[i].SendMessage("StartChore", i);
            // Sends only the slot and chore index, so possibleChores and choreTexts must be in the
            // same order on every client.
            this.netView.RPC("RPCSetChores", PhotonTargets.OthersBuffered, i, randomChore);
        }
    }

    public virtual bool CheckChoreCompletion()
    {
        for (int i = 0; i < this.completedChores.Length; i++)
        {
            if (!this.completedChores[i])
            {
                return false;
            }
        }

        return true;
    }

    [PunRPC]
    public virtual void RPCSetChores(int i, int input)
    {
        this.choreObjects[i] = this.possibleChores[input];
        this.textObj[i].text = this.choreTexts[input];
        for (int j = 0; j < this.lines[input]; j++)
        {
            this.strikeThrough[i].text = this.strikeThrough[i].text + "______________________";
        }

        this.strikeThrough[i].gameObject.SetActive(false);
        this.choreObjects[i].SendMessage("StartChore", i);
    }

    public virtual void DisableInGameUI()
    {
        this.inGameUI.SetActive(false);
    }

    /// <summary>
    /// Each call flips the slot, so reporting a chore done twice marks it undone again.
    /// </summary>
    public virtual void ToggleChore(int input)
    {
        this.completedChores[input] = !this.completedChores[input];
        this.strikeThrough[input].gameObject.SetActive(this.completedChores[input]);
    }

    public virtual void Main()
    {
    }
}
