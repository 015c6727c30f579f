/*
 * Checks CSV table loading. Each test writes a table file into Resources under the test output
 * folder, loads it with CsvData.LoadCSV and deletes it. The tests cover columns matched by header
 * after the first line, cells that fail to parse, missing tables, quoted commas and decimals under
 * another culture.
 */
using System;
using System.IO;
using CsvGameData;
using Xunit;

public class CsvTests : GameTest
{
	/// <summary>Reads the text as a table file of the Resources folder, then removes the file.</summary>
	static System.Collections.Generic.List<T> Load<T>(string name, string text) where T : CsvBase, new()
	{
		// The finally block deletes the file even when loading throws, so one test's table is
		// never left behind for another.
		string path = Path.Combine(AppContext.BaseDirectory, "Resources", name + ".csv");
		File.WriteAllText(path, text);
		try
		{
			return CsvData.LoadCSV<T>(name);
		}
		finally
		{
			File.Delete(path);
		}
	}

	[Fact]
	public void TableIsReadByItsHeaderAfterTheTitleLine()
	{
		var rows = Load<DailyRewardData>("TestTable", "title line\ndayID,rewardCount,rewardTypeId\n3,250,7\n4,10,1\n");
		Assert.Equal(2, rows.Count);
		Assert.Equal(3, rows[0].dayID);
		Assert.Equal(250, rows[0].rewardCount);
		Assert.Equal(1, rows[1].rewardTypeId);
	}

	[Fact]
	public void CellThatDoesNotParseKeepsTheRowWithItsDefault()
	{
		// "abc" does not parse as rewardCount, so the test expects the row to stay with the int
		// default of 0.
		var rows = Load<DailyRewardData>("TestBadRow", "title line\ndayID,rewardCount\n5,abc\n");
		Assert.Single(rows);
		Assert.Equal(5, rows[0].dayID);
		Assert.Equal(0, rows[0].rewardCount);
	}

	[Fact]
	public void MissingTableGivesNoRows()
	{
		Assert.Empty(CsvData.LoadCSV<DailyRewardData>("NoSuchTable"));
	}

	[Fact]
	public void QuotedCellMayHoldEmptyPiecesBetweenItsCommas()
	{
		var rows = Load<TypeData>("TestQuoted", "title line\ndataType,typeId,nameLanguageKey\n1,2,\"a,,b\"\n1,3,Life\n");
		Assert.Equal(2, rows.Count);
		Assert.Equal("a,,b", rows[0].nameLanguageKey);
	}

	[Fact]
	public void DecimalsAreReadTheSameUnderACommaDecimalCulture()
	{
		var culture = System.Globalization.CultureInfo.CurrentCulture;
		// de-DE uses a comma as its decimal separator, so reading "1.3" by the current culture
		// would not give 1.3f; the finally block restores the culture for later tests.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try
		{
			Assert.Equal(1.3f, CsvData.LoadCSV<FloorData>("FloorData")[1].coinScale);
			CsvDataManager.LoadAllDatas();
			Assert.Equal(0.002f, CsvDataManager.petDatas[0].skillParamList[0]);
			Assert.Equal(0.3f, CsvDataManager.talentDatas[3].talenParams[0].paramValue);
		}
		finally
		{
			System.Globalization.CultureInfo.CurrentCulture = culture;
		}
	}
}
