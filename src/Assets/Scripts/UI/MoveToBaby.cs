using UnityEngine;

/// <summary>
/// Both Unity callbacks are empty, so adding this component changes nothing.
/// </summary>
[System.Serializable]
public class MoveToBaby	: MonoBehaviour 
{
//--------------------------Basic Variables--------------------------
//-------------------------------------------------------------------

	// GameObject init
	public virtual void  Start (){

	}

	// Per-frame update logic
	public virtual void  Update (){}

	public virtual void  Main (){}
}
