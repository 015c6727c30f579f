using UnityEngine;
using CsvGameData;

/// <summary>
/// One row of the type table: a named type id within a group. dataType TypeManager.TYPEID_PARAMTYPE
/// is the group of param types (TypeManager.paramType numbers) that pet skills use.
/// </summary>
public class TypeData : CsvBase
{
    public int dataType;
    public int typeId;
    public string nameLanguageKey;
}
