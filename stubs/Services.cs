// Stand-ins for the outside services the game messages; the host puts them on the tagged objects.
// Social (leaderboards, posts, friend requests, toasts) logs what it got; billing answers unpaid
// and unlocks nothing; SpriteDisplay keeps the name of the last sprite it was told to show.

namespace UnityEngine
{
	public class Social : MonoBehaviour
	{
		void Start() { } // the awards screen sends Start again when it opens
		void ScoreLeaderBoard(int score) { Debug.Log(name + ": score leaderboard " + score); }
		void KillsLeaderBoard(int kills) { Debug.Log(name + ": kills leaderboard " + kills); }
		void PostAwards(int[] totals) { Debug.Log(name + ": post awards score " + totals[0] + " kills " + totals[1]); }
		void AskFriendsToPlay() { Debug.Log(name + ": friend request sent"); }
		void ShowToastNotification(string text) { Debug.Log(name + ": toast " + text); }
	}

	public class Billing : MonoBehaviour
	{
		/// <summary>Every purchase answers unpaid.</summary>
		public bool Paid(string item) { Debug.Log("billing: " + item + " not paid"); return false; }
		void BuyAlienInvasion() { Paid("AlienInvasion"); }
		void BuyNoAds() { Paid("NoAds"); }
		void BuyNuclearTorpedo() { Paid("NuclearTorpedo"); }
	}

	public class SpriteDisplay : MonoBehaviour
	{
		public string sprite = "";
		void Show(string s) { sprite = s; }
		void ChangeSprite() { Show(sprite == "ChangeSprite" ? "ChangeSprite2" : "ChangeSprite"); }
		void ChangeSpriteD0() { Show("D0"); } void ChangeSpriteD1() { Show("D1"); } void ChangeSpriteD2() { Show("D2"); }
		void ChangeSpriteD3() { Show("D3"); } void ChangeSpriteD4() { Show("D4"); } void ChangeSpriteD5() { Show("D5"); }
		void ChangeSpriteD6() { Show("D6"); } void ChangeSpriteD7() { Show("D7"); } void ChangeSpriteD8() { Show("D8"); }
		void ChangeSpriteD9() { Show("D9"); }
		void Locked() { Show("Locked"); } void Unlocked() { Show("Unlocked"); }
		void Bronze() { Show("Bronze"); } void Silver() { Show("Silver"); } void Gold() { Show("Gold"); }
		void AwardBronze() { Show("AwardBronze"); } void AwardSilver() { Show("AwardSilver"); } void AwardGold() { Show("AwardGold"); }
		void AwardLose() { Show("AwardLose"); } void AwardSpecial1() { Show("AwardSpecial1"); } void AwardSpecial2() { Show("AwardSpecial2"); }
		void SetupSprite() { Show("SetupSprite"); }
		void Easy() { Show("Easy"); } void Normal() { Show("Normal"); } void Hard() { Show("Hard"); }
		void Next() { Show("Next"); } void Reset() { Show("Reset"); }
		void SpeedUp() { Show("SpeedUp"); } void SpeedDown() { Show("SpeedDown"); } void SpeedNormal() { Show("SpeedNormal"); }
		void NukeSprite() { Show("NukeSprite"); }
		void AlienInvasionOn() { Show("AlienInvasionOn"); } void AlienInvasionOff() { Show("AlienInvasionOff"); }
		void Yes() { Show("Yes"); } void No() { Show("No"); }
	}
}
