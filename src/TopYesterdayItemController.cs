/*
 * Shows one of yesterday's ranking entries as a name, a country flag and a score.
 */
using UnityEngine;
using UnityEngine.UI;
using socketplugin;

public class TopYesterdayItemController : MonoBehaviour {
    public Text recorderName;
    public Image flag;
    public Text score;

    // Use this for initialization
    void Start() {

    }

    public void setValue(Ranking rank) {
        // A null entry leaves the previous texts and flag unchanged.
        if (rank == null) return;

        recorderName.text = rank.name;
        flag.sprite = CountryList.getCountryByCode(rank.countrycode).getFlag();
        score.text = rank.score.ToString();
    }
}
