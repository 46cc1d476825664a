/*
 * Checks how the saved profile is read, written and updated. Profile() resets the engine, points
 * the data path at a new temp folder so no test sees another's file, optionally writes a saved
 * text there, and reads it into a fresh ch that has GameProfile beside it.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The profile rules that start-up (J1) and the end of a level (J17) rest on, through ch and GameProfile as the game joins them.</summary>
[Collection("engine")]
public class ProfileTests
{
	static ch Profile(string saved)
	{
		Engine.Reset();
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		// A null text writes no file, so the profile starts with no levels and zero totals.
		if (saved != null) File.WriteAllText(Path.Combine(Application.persistentDataPath, "gameprofile.txt"), saved);
		var gp = new GameObject("GP");
		var profile = gp.AddComponent<ch>();
		gp.AddComponent<GameProfile>();
		profile.ReadGameProfile();
		return profile;
	}

	[Fact]
	public void SavedRecordsAreWrittenAsSixDigitsAndReadBack()
	{
		var profile = Profile(null);
		// Emptied first so the file holds only the two levels added next.
		profile.LevelRecordScore.Clear();
		profile.LevelRecordKills.Clear();
		profile.AddLevel(120, 3);
		profile.AddLevel(5, 1);
		profile.SaveBackToString();
		// Each level is written as score then kills, each padded to six digits (120 and 3 become
		// "000120000003"), with levels joined by commas.
		Assert.Equal("000120000003,000005000001", File.ReadAllText(Path.Combine(Application.persistentDataPath, "gameprofile.txt")));

		// A second object reads the same file, so the checks below see what was parsed, not the
		// first object's lists.
		var fresh = new GameObject("GP2");
		var again = fresh.AddComponent<ch>();
		fresh.AddComponent<GameProfile>();
		again.ReadGameProfile();
		Assert.Equal(new[] { 120, 5 }, again.LevelRecordScore);
		Assert.Equal(new[] { 3, 1 }, again.LevelRecordKills);
		// LevelComplete counts the entries, and the totals are sums: 120 + 5 = 125 and 3 + 1 = 4.
		Assert.Equal(2, again.LevelComplete);
		Assert.Equal(125, again.TotalScore);
		Assert.Equal(4, again.TotalKills);
	}

	[Fact]
	public void UpdateLevelKeepsOnlyBetterRecordsAndAppendsTheNextLevel()
	{
		var profile = Profile("000120000003");
		// Score and kills are compared separately: 100 loses to 120, but 9 kills beats 3.
		profile.UpdateLevel(1, 100, 9);
		Assert.Equal(120, profile.LevelRecordScore[0]);
		Assert.Equal(9, profile.LevelRecordKills[0]);
		// Level 2 is past the end of the list, so a new entry is appended with these values.
		profile.UpdateLevel(2, 50, 2);
		Assert.Equal(new[] { 120, 50 }, profile.LevelRecordScore);
		Assert.Equal(new[] { 9, 2 }, profile.LevelRecordKills);
		profile.UpdateLevel(3, 1, 0);	// below the level's index: the new entry starts from 0
		Assert.Equal(new[] { 120, 50, 1 }, profile.LevelRecordScore);
		Assert.Equal(new[] { 9, 2, 0 }, profile.LevelRecordKills);
	}

	[Fact]
	public void AnEmptyProfileHoldsNoLevel()
	{
		var profile = Profile(null);
		Assert.Equal(0, profile.LevelComplete);
		Assert.Equal(0, profile.TotalScore);
		Assert.Empty(profile.LevelRecordScore);
	}
}
