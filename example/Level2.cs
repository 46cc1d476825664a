using UnityEngine;

public static partial class Host
{
	/// <summary>Level 2.</summary>
	static void Level2()
	{
	}
}
