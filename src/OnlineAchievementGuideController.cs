/*
 * Fills five text labels with a localized top-player reward line when the object starts. Each line
 * formats the shared template with its rank, 1 to 5, and appends the bonus coin read from a
 * matching OnlineTopAchievement resource asset.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineAchievementGuideController : MonoBehaviour {
	public Text Top1, Top2, Top3, Top4, Top5;
	// Use this for initialization
	void Start () {
		// Ranks 1 to 3 also get a "+ 1" suffix after padding spaces. Ranks 4 and 5 show only the
		// coin amount.
		Top1.text = string.Format(GameLanguage.getText("OnlineTopPlayerRewardText"), 1)+ " " + Resources.Load<OnlineTopAchievement>("OnlineTopAchievement1").getBonusCoin() +"          + 1";
		Top2.text = string.Format(GameLanguage.getText("OnlineTopPlayerRewardText"), 2)+ " " + Resources.Load<OnlineTopAchievement>("OnlineTopAchievement2").getBonusCoin() +"          + 1";
		Top3.text = string.Format(GameLanguage.getText("OnlineTopPlayerRewardText"), 3)+ " " + Resources.Load<OnlineTopAchievement>("OnlineTopAchievement3").getBonusCoin() +"          + 1";
		Top4.text = string.Format(GameLanguage.getText("OnlineTopPlayerRewardText"), 4)+ " " + Resources.Load<OnlineTopAchievement>("OnlineTopAchievement4").getBonusCoin();
		Top5.text = string.Format(GameLanguage.getText("OnlineTopPlayerRewardText"), 5)+ " " + Resources.Load<OnlineTopAchievement>("OnlineTopAchievement5").getBonusCoin();
	}
	
}
