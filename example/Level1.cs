using UnityEngine;

public static partial class Host
{
	/// <summary>Level 1.</summary>
	static void Level1()
	{
	}
}
