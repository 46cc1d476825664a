// Stand-in for the UnityScript runtime pieces the converted scripts name: Boo.Lang.Runtime's
// RuntimeServices (string addition, equality) and the namespaces Boo.Lang and UnityScript.Lang.
namespace Boo.Lang
{
	/// <summary>Only here so that `using Boo.Lang;` has a namespace to name.</summary>
	internal static class Namespace { }
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string left, object right) { return left + right; }
		public static bool EqualityOperator(object left, object right) { return Equals(left, right); }
	}
}

namespace UnityScript.Lang
{
	/// <summary>Only here so that `using UnityScript.Lang;` has a namespace to name.</summary>
	internal static class Namespace { }
}
