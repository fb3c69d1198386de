/*
 * Holds one daily gift's rewarded flag, expiry text and CSV sequence, each inside a GCryptValue,
 * and converts lists of them to and from '&'-separated strings for storage.
 */
using System;
using System.Collections;
using System.Collections.Generic;

// : 데일리 보상상태
public class PDailyGiftStatus 
{
    // : 받았는지
    private GCryptValue<bool>   m_cvRewarded;
    public  bool  rewarded  { 
        // The wrapper is created on the first get or set, so a new instance never hits a null
        // field on access.
        get { if (null == m_cvRewarded) { m_cvRewarded = new GCryptValue<bool>(); } return (m_cvRewarded.value); } 
        set { if (null == m_cvRewarded) { m_cvRewarded = new GCryptValue<bool>(); } m_cvRewarded.value = value; }   
    }   
    
    // : 만료날짜
    private GCryptValue<string> m_cvExpireTime;
    public  string  expireTime  { 
        get { if (null == m_cvExpireTime) { m_cvExpireTime = new GCryptValue<string>(); } return (m_cvExpireTime.value); } 
        set { if (null == m_cvExpireTime) { m_cvExpireTime = new GCryptValue<string>(); } m_cvExpireTime.value = value; }
    }   

    // : csv에서 불러오는 
    private GCryptValue<int>    m_cvCSVSeq;
    public  int  csvSeq  { 
        get { if (null == m_cvCSVSeq) { m_cvCSVSeq = new GCryptValue<int>(); } return (m_cvCSVSeq.value); } 
        set { if (null == m_cvCSVSeq) { m_cvCSVSeq = new GCryptValue<int>(); } m_cvCSVSeq.value = value; }   
    }   

    // : convert
    private static string _Value2String(PDailyGiftStatus data)
    {
        // With rewarded true, expireTime "E" and csvSeq 3 the result is "True&E&3"; expireTime
        // must not contain '&' if it is to read back correctly.
        return (string.Format("{0}&{1}&{2}", data.rewarded, data.expireTime, data.csvSeq));
    }
    
    // : convert
    private static PDailyGiftStatus _String2Value(string str)
    {
        PDailyGiftStatus data = new PDailyGiftStatus();
        // The text needs at least three fields, or indexing fields[2] throws.
        string[] fields = str.Split('&');
        data.rewarded    = GValueParse.BoolParse(fields[0]);
        data.expireTime  = fields[1];
        data.csvSeq      = GValueParse.IntParse(fields[2]);
        return (data);
    }

    // : convert
    public static void String2Value(List<PDailyGiftStatus> listDst, IList listSrc)
    {
        listDst.Clear();
        if (null == listSrc) {
            return;
        }
        for (int i=0; i<listSrc.Count; ++i) {
            // Each element must be a string, or the cast throws; a null source leaves listDst
            // empty.
            listDst.Add(_String2Value((string)listSrc[i]));
        }       
    }

    // : convert
    public static List<string> Value2String(List<PDailyGiftStatus> listSrc)
    {
        List<string> result = new List<string>();
        // A null listSrc throws here.
        for (int i=0; i<listSrc.Count; ++i) {
            result.Add(_Value2String(listSrc[i]));
        }
        return (result);
    }
};
