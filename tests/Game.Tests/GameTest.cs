using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as play does, on a save file of its own.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly string prefs = Path.GetTempFileName();

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs);
		StubPlayer.Reset();
		NewProcess();
	}

	/// <summary>As in a new process: the totals DataManager adds up on each load start empty, no toast is queued, no guide step is showing, no bot room's hero (drawn at random) is left, the language is the first on offer.</summary>
	static void NewProcess()
	{
		DataManager.talent_maxLevels.Clear();
		DataManager.talent_Params.Clear();
		DataManager.pet_params.Clear();
		DataManager.pet_Params_display.Clear();
		DataManager.charTrialsEndTime.Clear();
		DataManager.myTalentTotalCost = 0;
		PopupToast.toastSchedule.Clear();
		typeof(GuideManager).GetField("m_guiding", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
		RobotGameManager.charId = 0;
		I2.Loc.LocalizationManager.CurrentLanguage = "English";
	}

	/// <summary>Runs play's commands and returns what they printed.</summary>
	protected static string Play(params string[] lines)
	{
		string output = "";
		foreach (string line in lines)
			output += Program.Run(line);
		return output;
	}

	/// <summary>Ends the program and starts it again on the same save.</summary>
	protected static void Restart()
	{
		Play("quit");
		StubPlayer.Frame();
		StubPlayer.Reset();
		NewProcess();
		Program.Boot();
	}

	public virtual void Dispose()
	{
		StubPlayer.Reset();
		File.Delete(prefs);
	}
}
