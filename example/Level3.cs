using UnityEngine;

public static partial class Host
{
	/// <summary>Level 3.</summary>
	static void Level3()
	{
	}
}
