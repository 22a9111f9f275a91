/// <summary>
/// Achievements for clearing stages: clearing levels[i] unlocks achievements_wfs[i] in the WFS
/// build and achievements_gree[i] in the GREE build. The ids are placeholders for the real ones.
/// </summary>
public static class AchievementList
{
	public static int[] levels = { 1, 4 };
	public static string[] achievements_wfs = { "CgkIPLACEHOLDER01EAIQAQ", "CgkIPLACEHOLDER01EAIQAg" };
	public static string[] achievements_gree = { "CgkIPLACEHOLDER02EAIQAQ", "CgkIPLACEHOLDER02EAIQAg" };
}
