/*
 * Converts between plain values and GCryptValue wrappers for dictionaries and lists, and turns
 * wrapped collections into delimited text and back. Lists put '@' between items. Dictionaries
 * write each entry as key@value and separate entries with spaces, and the String2 methods split
 * the same way to rebuild them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//-------------------------------------------------------
public class PCommon  
{
	// : 데이터 convert
	public static Dictionary<TKey, TValue> Crypt2Value<TKey, TValue>(Dictionary<TKey, GCryptValue<TValue>> list)
	{
        // Always returns a new dictionary; a null input gives an empty one rather than null.
        Dictionary<TKey, TValue> result = new Dictionary<TKey, TValue>();
        if (null != list) {
			foreach(KeyValuePair<TKey, GCryptValue<TValue>> data in list) {
			    // Source keys are unique and the result starts empty, so the indexer here only
			    // adds.
			    result[data.Key] = data.Value.value;
            }        
        }
        return (result);
	}

	// : 데이터 convert
	public static List<TValue> Crypt2Value<TValue>(List<GCryptValue<TValue>> list)
	{
        List<TValue> result = new List<TValue>();
        if (null != list) {
			foreach(GCryptValue<TValue> data in list) {
			    result.Add(data.value);
            }        
        }
        return (result);
	}

	// : value -> Cipher
	public static void Value2Crypt<TKey, TValue>(Dictionary<TKey, TValue> list, Dictionary<TKey, GCryptValue<TValue>> result)
	{
		if (null == result) {
			result = new Dictionary<TKey, GCryptValue<TValue>>();
        } else {
            // The caller's collection is emptied before refilling, so old entries never survive a
            // conversion.
            result.Clear();
        }
        if (null != list) {
			foreach(KeyValuePair<TKey, TValue> data in list) {
                // Each value gets its own new wrapper.
                result[data.Key] = new GCryptValue<TValue>(data.Value);
            }           
        }			
	}

	// : value => Cipher
    public static void Value2Crypt<TValue>(List<TValue> list, List<GCryptValue<TValue>> result)
    {
        if (null == result) {
            result = new List<GCryptValue<TValue>>();
        } else {
            result.Clear();
        }
        if (null != list) {
            foreach (TValue data in list) {
                result.Add(new GCryptValue<TValue>(data));
            }           
        }           
    }

    // : [Utility] 리스트 변환
    public static string List2String(List<GCryptValue<int>> listSrc)
    {
        string result = string.Empty;

        // Puts '@' only between items: values 3, 7 and 12 give "3@7@12", an empty list gives an
        // empty string, and a null list throws.
        for (int i=0; i<listSrc.Count; ++i) {
            if (0 < i) {
                result += "@";
            }
            result += listSrc[i].value.ToString();
        }
        return (result);
    }

    // : [Utility] 리스트 변환
    public static void String2List(List<GCryptValue<int>> listDest, string data)
    {
        listDest.Clear();
        if (string.IsNullOrEmpty(data)) {
            return;
        }
        // Reverses List2String: "3@7@12" yields the entries 3, 7 and 12 in order, while null or
        // empty text leaves the list empty.
        string[] values = data.Split('@');
        for (int i=0; i<values.Length; ++i) {
            listDest.Add(new GCryptValue<int>(GValueParse.IntParse(values[i])));
        }
    }

    // : [Utility] 딕셔너리 변환
    public static string Dic2String<TKey, TValue>(Dictionary<TKey, GCryptValue<TValue>> listSrc)
    {
        string result = string.Empty;

        int i = 0;
        // Entry order follows the dictionary's enumeration; a source holding 1→5 and 2→9 gives
        // text such as "1@5 2@9".
        foreach (KeyValuePair<TKey, GCryptValue<TValue>> data in listSrc) {
            if (0 < i) {
                result += " ";
            }
            // A bool value is written as "True" or "False".
            result = string.Format("{0}{1}@{2}", result, data.Key, data.Value.value);
            ++i;
        }
        return (result);
    }

    // : [Utility] 딕셔너리 변환
    public static void String2Dic(Dictionary<int,GCryptValue<int>> listDest, string data)
    {
        // Reverses Dic2String; a repeated key makes Dictionary.Add throw, and an entry without '@'
        // fails on pair[1].
        listDest.Clear();
        if (string.IsNullOrEmpty(data)) {
            return;
        }
        string[] pairs = data.Split(' ');
        for (int j=0; j<pairs.Length; ++j) {        
            string[] pair = pairs[j].Split('@');
            listDest.Add(GValueParse.IntParse(pair[0]), new GCryptValue<int>(GValueParse.IntParse(pair[1])));
        }   
    }

    // : [Utility] 딕셔너리 변환
    public static void String2Dic(Dictionary<int,GCryptValue<bool>> listDest, string data)
    {
        listDest.Clear();
        if (string.IsNullOrEmpty(data)) {
            return;
        }
        string[] pairs = data.Split(' ');
        for (int j=0; j<pairs.Length; ++j) {        
            string[] pair = pairs[j].Split('@');
            // Same format as the int version, with the value part read by GValueParse.BoolParse.
            listDest.Add(GValueParse.IntParse(pair[0]), new GCryptValue<bool>(GValueParse.BoolParse(pair[1])));
        }   
    }

    // : [Utility] 딕셔너리 변환
    public static void String2Dic(Dictionary<string,GCryptValue<bool>> listDest, string data)
    {
        listDest.Clear();
        if (string.IsNullOrEmpty(data)) {
            return;
        }
        string[] pairs = data.Split(' ');
        for (int j=0; j<pairs.Length; ++j) {        
            string[] pair = pairs[j].Split('@');
            // A key is the raw text before the first '@', so keys must not contain a space or '@'
            // if Dic2String output is to read back the same.
            listDest.Add(pair[0], new GCryptValue<bool>(GValueParse.BoolParse(pair[1])));
        }   
    }

}
