/*
 * Each frame casts a ray forward from the main camera and eases this object toward the hit point.
 * The object keeps the last target when the ray misses.
 */
using UnityEngine;

[System.Serializable]
public class DOFHelper : UnityEngine.MonoBehaviour
{
	private Vector3 posTarget;
	private Camera cam;

	public void Start ()
	{
	}
	
	public void Update ()
	{
		RaycastHit hit;
		
		cam = Camera.main;
		if(cam)
		{
			var direction = cam.transform.forward;
			
			if (Physics.Raycast(cam.transform.position, direction, out hit))	{posTarget = hit.point;}
		}
		
		// A factor of 2·deltaTime covers roughly 3% of the gap per frame at 60 fps, giving a
		// smooth focus drift.
		transform.position = Vector3.Lerp(transform.position, posTarget, 2 * Time.deltaTime);
	}
}
