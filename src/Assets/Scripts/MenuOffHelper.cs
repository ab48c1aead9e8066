/*
 * Turns the player back on by sending TurnOnPlayer to the camera tagged MainCamera.
 */
using UnityEngine;

[System.Serializable]
public class MenuOffHelper : MonoBehaviour
{
    public virtual void Start()
    {
    }

    public virtual void TurnOnChar()
    {
        Camera.main.SendMessage("TurnOnPlayer");
    }

    public virtual void Main()
    {
    }
}
