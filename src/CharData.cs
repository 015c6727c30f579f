/*
 * A character table row; CsvData.LoadCSV sets each public field whose name matches a header
 * column.
 */
using UnityEngine;
using CsvGameData;

public class CharData : CsvBase
{
    public int charId;
    public string name;
    public string nameLanguageKey;
    public int price;
    public int healthDefault;
    public int weaponDefault;
    public int ammoDefault;
    public string uiName;
}
