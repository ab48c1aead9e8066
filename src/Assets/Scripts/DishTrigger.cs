/*
 * Reports objects on layer `layerNum` or `layerNum2` entering or leaving this trigger by sending
 * AddDish or SubtractDish to `triggerHolder`, which keeps the count. Objects on any other layer
 * are ignored in both directions.
 */
using UnityEngine;

[System.Serializable]
public class DishTrigger : MonoBehaviour
{
	public GameObject triggerHolder;
	public int layerNum = 18;
	public int layerNum2;
	
	public void  Start (){
	
	}

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == layerNum || other.gameObject.layer == layerNum2)
            triggerHolder.SendMessage ("AddDish");
    }
	
	public void OnTriggerExit (Collider other)
	{
		if (other.gameObject.layer == layerNum || other.gameObject.layer == layerNum2)
            triggerHolder.SendMessage ("SubtractDish");
	}
}
