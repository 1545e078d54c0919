/// <summary>
/// Per-match counters; each new instance replaces the static i, which other scripts read and write.
/// </summary>
public class OnlineCountdownInformation
{
	public static OnlineCountdownInformation i;

	public int playerScore;
	public int playerKill;
	public int playerHeadshot;

	public int competitorScore;
	public int competitorHeadshot;

	public OnlineCountdownInformation() {
		i = this;
	}
}
