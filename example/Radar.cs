using UnityEngine;

public static partial class Host
{
	/// <summary>The radar demo (level 4).</summary>
	static void Radar()
	{
	}
}
