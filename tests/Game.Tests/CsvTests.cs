using System;
using System.IO;
using CsvGameData;
using Xunit;

public class CsvTests : GameTest
{
	static string Write(string name, string text)
	{
		string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
		File.WriteAllText(Path.Combine(dir, name + ".csv"), text);
		return name;
	}

	[Fact]
	public void TableIsReadByItsHeaderAfterTheTitleLine()
	{
		string name = Write("TestTable", "title line\ndayID,rewardCount,rewardTypeId\n3,250,7\n4,10,1\n");
		try
		{
			var rows = CsvData.LoadCSV<DailyRewardData>(name);
			Assert.Equal(2, rows.Count);
			Assert.Equal(3, rows[0].dayID);
			Assert.Equal(250, rows[0].rewardCount);
			Assert.Equal(1, rows[1].rewardTypeId);
		}
		finally
		{
			File.Delete(Path.Combine(AppContext.BaseDirectory, "Resources", name + ".csv"));
		}
	}

	[Fact]
	public void CellThatDoesNotParseKeepsTheRowWithItsDefault()
	{
		string name = Write("TestBadRow", "title line\ndayID,rewardCount\n5,abc\n");
		try
		{
			var rows = CsvData.LoadCSV<DailyRewardData>(name);
			Assert.Single(rows);
			Assert.Equal(5, rows[0].dayID);
			Assert.Equal(0, rows[0].rewardCount);
		}
		finally
		{
			File.Delete(Path.Combine(AppContext.BaseDirectory, "Resources", name + ".csv"));
		}
	}

	[Fact]
	public void MissingTableGivesNoRows()
	{
		Assert.Empty(CsvData.LoadCSV<DailyRewardData>("NoSuchTable"));
	}

	[Fact]
	public void GameTablesLoadWithTheirLookups()
	{
		CsvDataManager.LoadAllDatas();
		Assert.NotEmpty(CsvDataManager.charDatas);
		Assert.NotEmpty(CsvDataManager.floorDatasByType[TypeManager.FloorType.Floor_Single]);
		Assert.NotEmpty(CsvDataManager.guideDatasByChapter);
	}
}
