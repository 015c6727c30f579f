using System;
using System.IO;
using CsvGameData;
using Xunit;

public class CsvTests : GameTest
{
	/// <summary>Reads the text as a table file of the Resources folder, then removes the file.</summary>
	static System.Collections.Generic.List<DailyRewardData> Load(string name, string text)
	{
		string path = Path.Combine(AppContext.BaseDirectory, "Resources", name + ".csv");
		File.WriteAllText(path, text);
		try
		{
			return CsvData.LoadCSV<DailyRewardData>(name);
		}
		finally
		{
			File.Delete(path);
		}
	}

	[Fact]
	public void TableIsReadByItsHeaderAfterTheTitleLine()
	{
		var rows = Load("TestTable", "title line\ndayID,rewardCount,rewardTypeId\n3,250,7\n4,10,1\n");
		Assert.Equal(2, rows.Count);
		Assert.Equal(3, rows[0].dayID);
		Assert.Equal(250, rows[0].rewardCount);
		Assert.Equal(1, rows[1].rewardTypeId);
	}

	[Fact]
	public void CellThatDoesNotParseKeepsTheRowWithItsDefault()
	{
		var rows = Load("TestBadRow", "title line\ndayID,rewardCount\n5,abc\n");
		Assert.Single(rows);
		Assert.Equal(5, rows[0].dayID);
		Assert.Equal(0, rows[0].rewardCount);
	}

	[Fact]
	public void MissingTableGivesNoRows()
	{
		Assert.Empty(CsvData.LoadCSV<DailyRewardData>("NoSuchTable"));
	}
}
