// Stand-in for Unity's Matrix4x4: the game only names the type (a using alias), so it holds nothing.
namespace UnityEngine {
	public struct Matrix4x4 { }
}
