/// <summary>
/// Unlocks achievements on the game-services account; the callers decide when.
/// </summary>
public class AchievementsManager
{
	public static readonly AchievementsManager Instance = new AchievementsManager();

	/// <summary>
	/// The names are the achievement ids of the game-services account.
	/// </summary>
	public enum Achievement
	{
		A_MoreGames, A_Social, A_Share,
		A_CrownNormalPack, A_CrownHardPack, A_NormalCrown, A_HardCrown,
		A_Normal0Creature, A_Normal1Creature, A_Normal2Creatures, A_Normal3Creatures,
		A_Hard0Creature, A_Hard1Creature, A_Hard2Creatures, A_Hard3Creatures,
		A_OnTheEdge, A_ArcadeRookie, A_ArcadeExpert, A_ArcadeMaster
	}

	/// <summary>
	/// Does nothing while signed out: the service only unlocks for a signed-in player.
	/// </summary>
	public void Show_Achievement(Achievement a)
	{
		if (AndroidPlugin.GameServices.isSignedIn())
		{
			AndroidPlugin.GameServices.Achievements.unlock(a.ToString());
		}
	}
}
