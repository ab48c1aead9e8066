/*
 * Applies this component's enabled state as the global fog setting only while its camera renders,
 * saving the previous value before the render and restoring it after.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[AddComponentMenu("Rendering/Fog Layer")]
[System.Serializable]
public class FogLayer : MonoBehaviour
{
	public bool revertFogState;
	
	public virtual void OnPreRender()
	{
		revertFogState = RenderSettings.fog;
		RenderSettings.fog = enabled;
	}
	
	public virtual void OnPostRender()
	{
		RenderSettings.fog = revertFogState;
	}
}
