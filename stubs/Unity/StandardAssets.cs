// Stand-in for Unity's Standard Assets (FirstPersonController, the image effects) and for the
// UnityScript runtime (Boo.Lang, Boo.Lang.Runtime, UnityScript.Lang) that converted scripts import.
namespace UnityStandardAssets.Characters.FirstPerson
{
	// No walking is simulated (the host moves players); isOwner tells whether it takes the player's input.
	public class FirstPersonController : UnityEngine.MonoBehaviour
	{
		public bool isOwner;
		public void ToggleOwner() { isOwner = !isOwner; }
	}
}

namespace UnityStandardAssets.ImageEffects
{
	public class SunShafts : UnityEngine.MonoBehaviour { }
	public class DepthOfField : UnityEngine.MonoBehaviour { }
	public class ScreenSpaceAmbientObscurance : UnityEngine.MonoBehaviour { }
	public class Antialiasing : UnityEngine.MonoBehaviour { }
	public class Bloom : UnityEngine.MonoBehaviour { public float bloomIntensity; }
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }
		public static string op_Addition(string lhs, object rhs) { return lhs + rhs; }
	}
}

namespace Boo.Lang
{
	// The namespace that converted scripts import; none of its members are used.
	public static class Builtins { }
}

namespace UnityScript.Lang
{
	// The namespace that converted scripts import; none of its members are used.
	public static class Extensions { }
}
