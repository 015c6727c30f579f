using UnityEngine;
using Xunit;

public class GuideTests : GameTest
{
	const string Desc = "guideDescTypeRoot/type1: ";

	static string Launch()
	{
		return Play("tap MenuController_Title.Invoke_StartGame", "tap MenuController_Stage.Invoke_Launch", "wait 150", "show");
	}

	[Fact]
	public void AFreshSaveRunsTheFirstChapterInTheRunPausedUntilEachTap()
	{
		Program.Boot();
		Assert.DoesNotContain("maskBtn", Play("show"));
		string screen = Launch();
		Assert.Contains("GuideManager/guideRoot/maskBtn [button]", screen);
		Assert.Contains(Desc + "\"Drag to fly.", screen);
		Assert.Equal(0, Time.timeScale);
		Assert.Contains(Desc + "\"Shoot enemies", Play("tap GuideManager.FinishGuide", "show"));
		Assert.Equal(1, GuideManager.GetGuide(0));
		Assert.DoesNotContain("maskBtn", Play("tap GuideManager.FinishGuide", "show"));
		Assert.True(GuideManager.GetGuideFinish(GuideManager.Guide_Chapter.Chapter_Start));
		Assert.Equal(1, Time.timeScale);
	}
}
