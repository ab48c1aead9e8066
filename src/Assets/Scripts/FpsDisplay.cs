/*
 * Shows a frame rate averaged over updateInterval seconds in the Text on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class FpsDisplay : MonoBehaviour
{
    public float updateInterval = 0.5F;
    private Text textComp;
    private float accum;
    private int frames;
    private float timeleft;
    public virtual void Start()
    {
        timeleft = updateInterval;
        textComp = GetComponent<Text>();
    }

    public virtual void Update()
    {
        timeleft -= Time.deltaTime;
        // Each frame adds its instantaneous rate, scaled by timeScale. For example, three frames
        // at 0.02 s with timeScale 1 add 150, and dividing by frames gives 50.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;
        if (timeleft <= 0.0)
        {
            double fps = (accum / frames);
            textComp.text = string.Empty + fps.ToString("f0");
            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
    }

    public virtual void Main()
    {
    }
}
