using UnityEngine;
using UnityEngine.UI;

public class ToggleTextColor : MonoBehaviour { // Changes the color of the text based on button press
    public Color col1; // First color
    public Color col2; // Second color
    /// <summary>
    /// Start does not set the colour, so the first Toggle applies col2 and the second applies col1.
    /// </summary>
    private bool state; // Current state
    private Text textComp; // The text component

	// Use this for initialization
	public void Start () {
        textComp = GetComponent<Text>(); // Assigns the text component
	}
	
	public void Toggle () { // Toggles the state
        state = !state;

        if (state)
            textComp.color = col2; // Changes the color of the text if the state is on
        else
            textComp.color = col1; // Changes the color of the text if the state is off
	}
}
