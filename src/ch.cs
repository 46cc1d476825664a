/*
 * Keeps per-level best scores and kills and converts them to and from a text record held by a
 * GameProfile component on the same object. ReadGameProfile loads and splits the record, the
 * Populate methods parse it into two parallel lists, and the totals are summed from those lists.
 * SaveBackToString writes the lists back, saves the profile and reloads through Restart.
 */
#region Imports

using System;
using System.Collections.Generic;
using UnityEngine;

#endregion

[Serializable]
public class ch : MonoBehaviour
{
	public string gameprofileread;
	public int LevelComplete;
	public int TotalScore;
	public int TotalKills;
	public GameProfile GP;
	/// <summary>
	/// Comma-separated entries from the last record read; each holds six score digits followed by
	/// six kill digits.
	/// </summary>
	private string[] words;
	/// <summary>
	/// Index is the level number minus one; LevelRecordKills runs parallel to this list.
	/// </summary>
	public List<int> LevelRecordScore = new List<int>();
	public List<int> LevelRecordKills = new List<int>();

	public void UpdateLevel(int currentlevel, int currentscore, int currentkills)
	{
		// Level numbers start at 1, so level 1 maps to index 0.
		currentlevel -= 1;
		int ogscore;
		int ogkills;
		try
		{
			ogscore = LevelRecordScore[currentlevel];
			ogkills = LevelRecordKills[currentlevel];
		}
		catch (Exception)
		{
			// A level one past the last record gets a new entry of 0, which the checks below then
			// raise.
			LevelRecordScore.Add(0);
			LevelRecordKills.Add(0);
			ogscore = LevelRecordScore[currentlevel];
			ogkills = LevelRecordKills[currentlevel];
		}
		// Score and kills each keep their own best: a record of 500 and 10 updated with 300 and 12
		// becomes 500 and 12.
		if (currentscore > ogscore)
			LevelRecordScore[currentlevel] = currentscore;

		if (currentkills > ogkills)
			LevelRecordKills[currentlevel] = currentkills;
	}

	public void SaveBackToString()
	{
		string Total = null;
		var CurrentNumbers = new List<string>();
		var levelIndex = 0;

		string NumbersUsed = null;
		string z = null;
		// Each score becomes a six-digit, zero-padded string, so 42 becomes 000042.
		foreach (int l in LevelRecordScore)
		{
			z = null;
			NumbersUsed = null;
			NumbersUsed = l.ToString();
			print(NumbersUsed);

			if (NumbersUsed.Length == 1)
			{
				z = l.ToString("D6");
			}

			if (NumbersUsed.Length == 2)
			{
				z = l.ToString("D6");
			}

			if (NumbersUsed.Length == 3)
			{
				z = l.ToString("D6");
			}

			if (NumbersUsed.Length == 4)
			{
				z = l.ToString("D6");
			}

			if (NumbersUsed.Length == 5)
			{
				z = l.ToString("D6");
			}

			if (NumbersUsed.Length == 6)
			{
				z = l.ToString("D6");
			}
			print(z);
			CurrentNumbers.Add(z);
		}
		print(NumbersUsed);
		levelIndex = 0;
		// Kills are padded the same way and appended to the matching score string; the kills list
		// must not be longer than the scores list.
		foreach (int i in LevelRecordKills)
		{
			NumbersUsed = i.ToString();
			print(NumbersUsed);
			if (NumbersUsed.Length == 1)
			{
				z = i.ToString("D6");
			}

			if (NumbersUsed.Length == 2)
			{
				z = i.ToString("D6");
			}

			if (NumbersUsed.Length == 3)
			{
				z = i.ToString("D6");
			}

			if (NumbersUsed.Length == 4)
			{
				z = i.ToString("D6");
			}

			if (NumbersUsed.Length == 5)
			{
				z = i.ToString("D6");
			}

			if (NumbersUsed.Length == 6)
			{
				z = i.ToString("D6");
			}
			print(z);
			print(NumbersUsed);
			// A comma follows every entry except the last: scores 120 and 5 with kills 3 and 0
			// give 000120000003,000005000000.
			if (CurrentNumbers.Count > levelIndex + 1)
			{
				print(CurrentNumbers[levelIndex]);
				CurrentNumbers[levelIndex] = CurrentNumbers[levelIndex] + z + ",";
			}
			else
			{
				CurrentNumbers[levelIndex] = CurrentNumbers[levelIndex] + z;
			}

			levelIndex += 1;
		}

		foreach (string v in CurrentNumbers)
			Total = Total + v;
		GP.loadMessage = Total;
		GP.Save();
		Restart();
	}

	/// <summary>
	/// Appends a new level at the end of both lists without checking for an existing record.
	/// </summary>
	public void AddLevel(int currentscore, int currentkills)
	{
		LevelRecordKills.Add(currentkills);
		LevelRecordScore.Add(currentscore);
	}

	public void Restart()
	{
		// Both lists must be cleared first because the populate methods append, so reloading would
		// otherwise duplicate every level.
		LevelRecordScore.Clear();
		LevelRecordKills.Clear();
		ReadGameProfile();
	}

	public void Start()
	{
		ReadGameProfile();
	}

	public void Update()
	{
	}

	public void ReadGameProfile()
	{
		GP = (GameProfile)gameObject.GetComponent("GameProfile");
		GP.Start();
		GP.Load();
		if (GP.loadMessage == String.Empty)
			print("Wtfitsnull");

		print(GP.loadMessage);
		gameprofileread = GP.loadMessage;
		// Splitting on the comma character gives one word per saved level.
		words = gameprofileread.Split(","[0]);
		print("THIS IS WORDS HERE " + words);
		PopulateScore();

		PopulateKills();
		// An empty message still splits into one empty word, which is skipped, so a new profile
		// counts 0.
		LevelComplete = LevelRecordScore.Count;
		TotalTheScores();
		TotalTheKills();
	}

	public void PopulateScore()
	{
		if (words.Length > 0)
		{
			foreach (string s in words)
			{
				if (s != null && s != String.Empty)
				{
					string t;
					try
					{
						// The first six characters are the score; an entry shorter than six
						// characters makes Substring throw and counts as 0.
						t = s.Substring(0, 6);
					}
					catch (Exception)
					{
						t = "0";
					}
					var i = int.Parse(t);
					LevelRecordScore.Add(i);
				}
			}
		}
	}

	public void PopulateKills()
	{
		if (words.Length > 0)
		{
			print(words);
			foreach (string s in words)
			{
				if (s != null && s != String.Empty)
				{
					print(s);
					string t;
					try
					{
						// Characters six to eleven are the kills; an entry shorter than twelve
						// characters counts as 0 kills.
						t = s.Substring(6, 6);
					}
					catch (Exception)
					{
						t = "0";
					}
					var i = int.Parse(t);
					LevelRecordKills.Add(i);
				}
			}
		}
	}

	public void TotalTheScores()
	{
		if (words.Length > 0)
		{
			TotalScore = 0;
			foreach (int s in LevelRecordScore)
			{
				TotalScore += s;
			}
		}
	}

	public void TotalTheKills()
	{
		if (words.Length > 0)
		{
			TotalKills = 0;
			foreach (int s in LevelRecordKills)
			{
				print(TotalKills);
				TotalKills += s;
			}
		}
	}
}
