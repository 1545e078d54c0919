/*
 * Plain holder of match statistics; each construction overwrites the static i, which points to the
 * most recently created instance.
 */
using UnityEngine;

public class OnlineSurvivalInfomation
{
    public static OnlineSurvivalInfomation i;
    public int playerScore;
    public int playerKill;
    public int playerHeadshot;
    public int competitorScore;
    public int competitorHeadshot;

    public OnlineSurvivalInfomation(){
        i = this;
    }
}
