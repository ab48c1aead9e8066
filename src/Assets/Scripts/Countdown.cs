/*
 * Counts down from startTime by each frame's elapsed time and shows the remaining seconds, rounded
 * to a whole number, in the Text on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Countdown : MonoBehaviour
{
    public float startTime;
    public GameObject menuObj;
    private float timer;
    private Text textComp;
    public virtual void Start()
    {
        this.timer = this.startTime;
        this.textComp = this.GetComponent<Text>();
    }

    public virtual void Update()
    {
        this.timer -= Time.deltaTime;
        this.textComp.text = this.timer.ToString("f0");
    }

    public virtual void Main()
    {
    }
}
