// Stands in for Prime31's Google Play Game Services plugin (Prime31.PlayGameServices): there is no
// achievements screen and no account, so each request is logged.
using UnityEngine;

namespace Prime31
{
	public static class PlayGameServices
	{
		public static void showAchievements() { Debug.Log("PlayGameServices.showAchievements"); }

		public static void incrementAchievement(string achievementId, int numSteps) { Debug.Log("PlayGameServices.incrementAchievement " + achievementId + " +" + numSteps); }
	}
}
