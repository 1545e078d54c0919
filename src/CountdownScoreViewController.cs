/*
 * Builds the head-to-head score bar shown during an online countdown match. On Start it fills in
 * both sides from static match state. The local player's side comes from the login details and the
 * local username and country. The opponent's side comes from the paired-opponent details. Each
 * side spawns an animated avatar chosen by hat ID and shows a flag when the country code resolves.
 * Scores are not kept in any field: the label text is the only store, so the getters parse
 * whatever the setters last wrote.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class CountdownScoreViewController : MonoBehaviour
{
    //Player
    public Text playerName;
    public Text playerScore;
    public Image playerAvatar;
    public RectTransform PlayerOnlineAvatar;
    public Image playerFlag;
    public ScoreViewHealthController playerHealth;
    public ScoreViewEffectController playerEffects;

    //Main Competitor
    public Text competitorName;
    public Text competitorScore;
    public Image competitorAvatar;
    public RectTransform CompetitorOnlineAvatar;
    public Image competitorFlag;
    public ScoreViewHealthController competitorHealth;
    public ScoreViewEffectController competitorEffects;

    // Start is called before the first frame update
    void Start()
    {
        // The prefab is found by name, so hat ID 3 loads the resource "Online Avatar 3"; it is
        // parented under the avatar slot while keeping its local layout.
        var player = Instantiate(Resources.Load<OnlineCharacterSpineAvatarController>("Online Avatar " + OnlineLoginUIController.loginInformation.hatID), PlayerOnlineAvatar, false);
        var competitor = Instantiate(Resources.Load<OnlineCharacterSpineAvatarController>("Online Avatar " + OnlineLoadingCommunicate.pairedInformation.hatID), CompetitorOnlineAvatar, false);

        playerName.text = FOnUsername.getUsername();
        competitorName.text = OnlineLoadingCommunicate.pairedInformation.name;

        CountryList.CountryInfo playerCountry = CountryList.getCountryByCode(FOnUsername.countryID);
        // An unknown country code returns null here, and the flag keeps whatever sprite it already
        // had.
        if (playerCountry != null)
        {
            playerFlag.sprite = playerCountry.getFlag();
        }
        CountryList.CountryInfo competitorCountry = CountryList.getCountryByCode(OnlineLoadingCommunicate.pairedInformation.countryCode);
        if (competitorCountry != null)
        {
            competitorFlag.sprite = competitorCountry.getFlag();
        }
    }

    public void initContent()
    {

    }

    public int getPlayerScore()
    {
        int score = 0;
        // TryParse writes 0 when the label holds no integer (for example empty text), so an unset
        // score reads as 0.
        int.TryParse(playerScore.text, out score);
        return score;
    }
    public void setPlayerScore(int score)
    {
        playerScore.text = score.ToString();
    }
    public int getCompetitorScore()
    {
        int score = 0;
        int.TryParse(competitorScore.text, out score);
        return score;
    }
    public void setCompetitorScore(int score)
    {
        competitorScore.text = score.ToString();
    }
}
