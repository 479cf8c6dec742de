/*
 * Fills datas from a CSV table whose first row names the columns. Debug builds fetch it from a
 * URL; other builds load a Resources text asset. Quoted commas, doubled quotes and line breaks are
 * swapped for marker strings before splitting and restored afterwards. Each later row becomes a
 * new T whose fields are set by reflection, with mapingHash turning headers into field names; int,
 * float, double and string fields are parsed, and other types are only logged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

[System.Serializable]
public class DownloadableTableData<T> where T : new() {

   [SerializeField]
   public List<T> datas = new List<T>();

   /// <summary>
   /// Must run as a coroutine. Rows are appended to datas, which is not cleared first.
   /// </summary>
   public IEnumerator Load(string dataUrl, string assetPath, Hashtable mapingHash) {

      string csvString = null;
      if(Debug.isDebugBuild) {
         var www = new WWW(dataUrl);
         yield return www;
         csvString = www.text;

      } else {
         var textAsset = Resources.Load<TextAsset>(assetPath);
         csvString = textAsset.text;
      }

      string doubleQuotEscape = "”ダブルクオーテーション”";
      string commaEscape = "”カンマ”";
      string newlineEscape = "”ニューライン”";

      // A tripled quote at a field edge is a doubled quote beside the field's own quote. Only the
      // inner pair becomes the marker, so ,"""x becomes ," plus the marker plus x, and the
      // boundary quote survives.
      csvString = csvString.Replace(",\"\"\"", ",\"" + doubleQuotEscape);
      csvString = csvString.Replace("\"\"\",", doubleQuotEscape + "\",");
      csvString = csvString.Replace("\"\"", doubleQuotEscape);
      // After splitting on quotes, the odd-indexed pieces lie inside quotes, so only they have
      // commas and line breaks masked. Joining the pieces again drops the quote characters.
      var csvQuotSplit = csvString.Split(new char[]{'"'});
      for(var i = 1 ; i < csvQuotSplit.Length ; i+=2) {
         csvQuotSplit[i] = csvQuotSplit[i].Replace(",", commaEscape).Replace("\r\n", newlineEscape).Replace("\n", newlineEscape);
      }
      csvString = string.Join(string.Empty, csvQuotSplit);
      string[] delimitor = new string[]{"\r\n"};
      // Rows end only at CRLF; empty rows, such as the one after a final line break, are dropped.
      // Quoted newlines are restored as CRLF.
      var lines = csvString.Split(delimitor, System.StringSplitOptions.RemoveEmptyEntries);

      var valueDatas = new List<string>[lines.Length];
      for(var i = 0 ; i < lines.Length ; i++) {
         var line = lines[i];
         valueDatas[i] = new List<string>();
         var values = line.Split(',');
         foreach(var value1 in values) {
            var value = value1;
            value = value.Replace(doubleQuotEscape, "\"");
            value = value.Replace(commaEscape, ",");
            value = value.Replace(newlineEscape, "\r\n");
            valueDatas[i].Add(value);
         }
      }

      for(var i = 1 ; i < valueDatas.Length ; i++) {
         // For a value type default(T) is non-null and is used as is; for a class a new instance
         // is created.
         var data = (default(T) != null) ? default(T) : new T();
         for(var j = 0 ; j < valueDatas[0].Count ; j++) {
            // Headers missing from mapingHash, and names with no matching public field on T, are
            // skipped.
            var variableName = (string)mapingHash[valueDatas[0][j]];
            if(variableName == null) {
               continue;
            }
            var fieldInfo = typeof(T).GetField(variableName);
            if(fieldInfo == null) {
               continue;
            } else if(fieldInfo.FieldType == typeof(int)) {
               // Parse throws on a malformed cell, which stops the load.
               fieldInfo.SetValue(data, int.Parse(valueDatas[i][j]));
            } else if(fieldInfo.FieldType == typeof(float)) {
               fieldInfo.SetValue(data, float.Parse(valueDatas[i][j]));
            } else if(fieldInfo.FieldType == typeof(double)) {
               fieldInfo.SetValue(data, double.Parse(valueDatas[i][j]));
            } else if(fieldInfo.FieldType == typeof(string)) {
               fieldInfo.SetValue(data, valueDatas[i][j]);
            } else {
               Debug.Log(string.Format("Invalid property type. please implement convert script in DownloadableTableData::Load(: {0}, {1})", fieldInfo.Name, fieldInfo.FieldType));
            }
         }
         datas.Add(data);
      }
   }
}
