using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class RunObjectsTests : GameTest
{
	readonly ITestOutputHelper o;
	public RunObjectsTests(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void Scratch()
	{
		Program.Boot();
		RobotGameManager.isInRobotRoom = RobotGameManager.ControlFlag = true;
		Play("tap MenuController_Title.Invoke_StartGame", "tap MenuController_Stage.Invoke_Launch", "wait 600");
		GameObj bot = RobotGameManager.robotPlayer;
		o.WriteLine("bot " + (bot ? bot.name + " " + bot.pos + " hp " + bot.hp + " char " + bot.charID : "none"));
		RobotAI ai = GameObject.Find("RobotAI").GetComponent<RobotAI>();
		o.WriteLine("ai " + ai.transform.position + " detects " + ai.robotAI_detect.enmeyDetects.Count);
		Play("put enemycruiser1 Enemy 8 3", "put enemycruiser1 Enemy 8 -3", "put enemycruiser1 Enemy 9 5", "put enemycruiser1 Enemy 9 -5", "put enemycruiser1 Enemy 7 0");
		for (int i = 0; i < 5; i++) { StubPlayer.Frame(); o.WriteLine("detects " + ai.robotAI_detect.enmeyDetects.Count + " weapons " + string.Join(",", Weapon.weaponList.ToArray().Select(w => ((Weapon)w).weaponType + (((Weapon)w).objParent == bot ? "b" : "")))); }
	}
}
