/*
 * Loads CSV text assets from Resources into lists of record objects. LoadCSV drops the asset's
 * first line and its blank lines, and takes the next line as column names. For each later line it
 * asks GetContent to split the line into exactly that many values, then uses reflection to write
 * each value into the public field of the same name, parsing it by the field's type. GetContent
 * rejoins quoted values that contain commas, and the quote helpers count and strip the quotes.
 * allCSVDic is a cache keyed by type that GetCsvByType casts back to a dictionary, and LoadCSV
 * clears it on every call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Reflection;
using CsvGameData;

namespace CsvGameData
{
    /// <summary>
    /// Empty marker base. LoadCSV and GetCsvByType accept only types derived from it, and LoadCSV
    /// also needs a public parameterless constructor.
    /// </summary>
    public class CsvBase
    {

    }

    public class CsvData
    {
        /// <summary>
        /// Keyed by record type. Each value must be a Dictionary&lt;int, T&gt; for its key T,
        /// because GetCsvByType casts it to that type.
        /// </summary>
        public static Dictionary<Type, System.Collections.IDictionary> allCSVDic = new Dictionary<Type, System.Collections.IDictionary>();

        public static List<T> LoadCSV<T>(string name) where T : CsvBase, new()
        {
            List<T> result = new List<T>();
            // The whole cache is emptied here, for every type, whenever any table loads.
            allCSVDic.Clear();

            // name is a path under a Resources folder, without the extension; a null result means
            // there is no such TextAsset.
            TextAsset asset = Resources.Load<TextAsset>(name);

            if (null == asset)
            {
                Debug.Log("not found file:" + name);
                return result;
            }

            string[] lines = asset.text.Split('\n');
            List<string> effectiveLines = new List<string>();

            // The loop starts at 1, so the asset's first raw line is always discarded. Trimming
            // '\r' lets files with CRLF line endings load the same as LF files.
            for (int i = 1; i < lines.Length; i++)
            {
                string line = lines[i].Trim('\r');
                if (line.Length > 0)
                {
                    effectiveLines.Add(line);
                }

            }

            if (effectiveLines.Count <= 0)
            {
                Debug.Log("find no data in file:" + name);
                return result;
            }

            // Example: an asset "notes\nid,desc\n\n1,hi\n" gives the header id,desc and one record
            // with id=1 and desc=hi.
            string title = effectiveLines[0];
            string[] csvFieldNames = title.Split(',');

            // Every data line must split into exactly this many values.
            int csvCols = csvFieldNames.Length;

            T targetCls = null;
            Type recordType = null;
            string dataLine = null;

            for (int i = 1; i < effectiveLines.Count; i++)
            {
                dataLine = effectiveLines[i];
                // A fresh instance is made for each line, so any field not named in the header
                // keeps its default value.
                targetCls = new T();
                recordType = targetCls.GetType();

                // contents can be null for a malformed line. Then each column access below throws,
                // is logged, and the record is still added with default values.
                string[] contents = GetContent(dataLine, csvCols);


                for (int j = 0; j < csvFieldNames.Length; j++)
                {
                    try
                    {
                        // Header names must match public instance fields exactly, case included. A
                        // name with no matching field gives a null info, and the resulting
                        // NullReferenceException is caught below.
                        FieldInfo info = recordType.GetField(csvFieldNames[j]);
                        // A field whose type is not listed here is left unset, with nothing
                        // logged.
                        switch (info.FieldType.ToString())
                        {
                            case "System.Int32":
                                // int.Parse uses the current culture, while float and double parse
                                // with the invariant culture, so their decimal point is always
                                // '.'.
                                int iValue = int.Parse(contents[j]);
                                info.SetValue(targetCls, iValue);
                                break;
                            case "System.Single":
                                float fvalue = float.Parse(contents[j], System.Globalization.CultureInfo.InvariantCulture);
                                info.SetValue(targetCls, fvalue);
                                break;
                            case "System.Double":
                                double dvalue = double.Parse(contents[j], System.Globalization.CultureInfo.InvariantCulture);
                                info.SetValue(targetCls, dvalue);
                                break;
                            case "System.String":
                                string svalue = contents[j];
                                //将"\n"换为实际换行符
                                if (svalue.Contains("\\n"))
                                {
                                    svalue = contents[j].Replace("\\n", "\n");
                                }
                                //将"\""换为"""
                                if (svalue.Contains("\\\""))
                                {
                                    svalue = svalue.Replace("\\\"", "\"");
                                }
                                info.SetValue(targetCls, svalue);
                                break;
                            case "System.Boolean":
                                // bool.Parse accepts "true" or "false" in any letter case; any
                                // other text throws and is logged below.
                                bool bvalue = bool.Parse(contents[j]);
                                info.SetValue(targetCls, bvalue);
                                break;
                        }
                    }
                    catch (Exception e)
                    {
                        // A failure affects only this one column; the loop continues and the
                        // record is still added.
                        Debug.LogError("error! e=" + e);
                        Debug.LogError("***csvFieldNames[" + j + "]=" + csvFieldNames[j]);
                    }
                }

                result.Add(targetCls);
            }



            return result;
        }

        /// <summary>
        /// Returns the cached dictionary for T. The indexer throws KeyNotFoundException when T has
        /// no entry, and the cast throws InvalidCastException if the stored value has a different
        /// type.
        /// </summary>
        public static Dictionary<int,T> GetCsvByType<T>() where T : CsvBase
        {
            Type key = typeof(T);
            Dictionary<int, T> result = (Dictionary<int, T>)allCSVDic[key];
            return result;
        }

        #region 字符解析
        /// <summary>
        /// Counts only quotes not preceded by a backslash. For example, a"b\"c counts 1, which is
        /// odd, so this returns true.
        /// </summary>
        private static bool IfOddQuota(string dataLine)
        {
            int quoteCount = 0;
            for (int i = 0; i < dataLine.Length; i++)
            {
                if (dataLine[i] == '"')
                {
                    if (i == 0 || dataLine[i - 1] != '\\')
                    {
                        quoteCount++;
                    }
                }
            }
            return quoteCount % 2 == 1;
        }


        //取csv中值加上引号的字符串，使里面的逗号能正常显示
        private static bool IfStartWithQuota(string dataLine)
        {
            // Requires a non-empty string. Callers pass pieces with an odd quote count or of two
            // characters or more.
            return dataLine[0] == '"';
        }

        //判断字符串是不是以引号结束
        private static bool IfEndWithQuota(string dataLine)
        {
            // An empty piece, as between two commas, does not end with a quote.
            return dataLine.Length > 0 && dataLine[dataLine.Length - 1] == '"';
        }

        // A piece quoted on both sides, as "x", loses its quotes; any other piece is kept.
        private static string TrimQuota(string dataLine)
        {
            // The length check keeps a lone " as it is, instead of stripping it to nothing.
            if (dataLine.Length > 1 && IfStartWithQuota(dataLine) && IfEndWithQuota(dataLine))
                return dataLine.Substring(1, dataLine.Length - 2);
            return dataLine;
        }

        //得到字符串中的引号数量
        private static int GetQuotaNum(string dataLine)
        {
            // Unlike IfOddQuota, this counts escaped quotes as well.
            int quoteCount = 0;
            for (int i = 0; i < dataLine.Length; i++)
            {
                if (dataLine[i] == '"')
                    quoteCount++;
            }
            return quoteCount;
        }


        //***得到一行CSV中的所有内容
        public static string[] GetContent(string lineStr, int maxCol)
        {
            // A whole line with an odd number of unescaped quotes is rejected at once.
            if (IfOddQuota(lineStr))
            {
                Debug.LogError("csvData error:the num of quotation is odd!");
                return null;
            }

            // When the plain split already matches the header count, pieces are returned with the
            // quotes around a quoted field removed: "x",1 gives x | 1.
            string[] contents = lineStr.Split(',');
            if (contents.Length == maxCol)
            {
                for (int i = 0; i < contents.Length; i++)
                {
                    contents[i] = TrimQuota(contents[i]);
                }
                return contents;
            }
            else
            {
                // Too few pieces is logged, and the method then falls through to return null.
                if (contents.Length < maxCol)
                {

                    Debug.LogError("csvData Error:the count of col is wrong!!");
                }
                else
                {
                    // More pieces than columns means some quoted values contained commas, so the
                    // pieces are rejoined. Example: with 3 columns, 1,"a,b",2 splits into 1 | "a |
                    // b" | 2, and this loop rebuilds it as 1 | a,b | 2.
                    List<string> temp = new List<string>();
                    for (int i = 0; i < contents.Length; i++)
                    {
                        string one_data = contents[i];
                        // A piece with an even quote count stands alone as a value, with its outer
                        // quotes removed.
                        if (IfOddQuota(one_data) == false)
                        {                            
                            temp.Add(TrimQuota(one_data));
                        }
                        else
                        {
                            // An opening quote in the final piece has nothing left to close it, so
                            // the line fails.
                            if (i == (contents.Length - 1))
                            {
                                Debug.LogError("csvData error:check the data!!!!!");
                               return null;
                            }

                            // Only a piece that opens with a quote starts a merge. An odd piece
                            // without one adds nothing, which leaves the count check below to
                            // decide.
                            if (IfStartWithQuota(one_data))
                            {
                                string data = one_data.Remove(0, 1);
                                string temp_data = data;
                                // Appends a comma plus each following piece until one ends with a
                                // quote. That piece's closing quote is stripped, and i jumps to it
                                // so the consumed pieces are not read again.
                                for (int j = i + 1; j < contents.Length; j++)
                                {
                                    temp_data += ",";
                                    if (IfEndWithQuota(contents[j]))
                                    {
                                        data = contents[j].Remove(contents[j].Length - 1, 1);
                                        i = j;
                                        temp_data += data;
                                        break;
                                    }
                                    else
                                        temp_data += contents[j];
                                }
                                temp.Add(temp_data);
                            }
                        }
                    }

                    // The rebuilt list must match the header count exactly; otherwise the line
                    // yields null.
                    if (temp.Count == maxCol)
                    {
                        string[] finish = temp.ToArray();
                        return finish;
                    }
                    else
                       Debug.LogError("csvData error:check the data!!!!!");
                }                


            }


            return null;
        }

        #endregion
    }

}
