using System;
using System.Globalization;

/// <summary>
/// A countdown from the moment Reset was called. ToString gives the text that Attach takes back, so
/// a timer saved in a status string keeps running while the app is closed. A timer never set is
/// expired and its text is empty.
/// </summary>
public class PRemainTime
{
    private GCryptValue<long> m_cvStart;
    private GCryptValue<long> m_cvEnd;

    private long startTicks
    {
        get { if (null == m_cvStart) { m_cvStart = new GCryptValue<long>(); } return m_cvStart.value; }
        set { if (null == m_cvStart) { m_cvStart = new GCryptValue<long>(); } m_cvStart.value = value; }
    }

    private long endTicks
    {
        get { if (null == m_cvEnd) { m_cvEnd = new GCryptValue<long>(); } return m_cvEnd.value; }
        set { if (null == m_cvEnd) { m_cvEnd = new GCryptValue<long>(); } m_cvEnd.value = value; }
    }

    /// <summary>
    /// Starts now and ends after the given hours, minutes and seconds.
    /// </summary>
    public void Reset(int nHour, int nMin, int nSec)
    {
        DateTime now = DateTime.UtcNow;
        startTicks = now.Ticks;
        endTicks = now.Add(new TimeSpan(nHour, nMin, nSec)).Ticks;
    }

    /// <summary>
    /// Takes back a timer from its ToString text; false (and the timer unchanged) when the text is
    /// empty or not a timer.
    /// </summary>
    public bool Attach(string str)
    {
        if (string.IsNullOrEmpty(str))
            return false;

        string[] fields = str.Split('|');
        long start, end;
        if (2 != fields.Length
            || false == long.TryParse(fields[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out start)
            || false == long.TryParse(fields[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out end))
            return false;

        startTicks = start;
        endTicks = end;
        return true;
    }

    public int GetRemainSeconds()
    {
        long remain = endTicks - DateTime.UtcNow.Ticks;
        return 0 < remain ? (int)(remain / TimeSpan.TicksPerSecond) : 0;
    }

    public int GetPastSeconds()
    {
        if (0 == startTicks)
            return 0;

        return (int)((DateTime.UtcNow.Ticks - startTicks) / TimeSpan.TicksPerSecond);
    }

    public bool IsExpired()
    {
        return DateTime.UtcNow.Ticks >= endTicks;
    }

    /// <summary>
    /// The remaining time as the chosen parts joined by ':', each two digits; e.g. (false, true,
    /// true) gives "09:05" for 545 seconds. Minutes carry the hours when hours are left out.
    /// </summary>
    public string ToFormatString(bool IsHour, bool IsMin, bool IsSec)
    {
        int remain = GetRemainSeconds();
        int nHour = remain / 3600;
        int nMin = IsHour ? remain / 60 % 60 : remain / 60;
        int nSec = remain % 60;

        string result = string.Empty;
        if (IsHour) result = nHour.ToString("00");
        if (IsMin) result += (0 < result.Length ? ":" : string.Empty) + nMin.ToString("00");
        if (IsSec) result += (0 < result.Length ? ":" : string.Empty) + nSec.ToString("00");
        return result;
    }

    public override string ToString()
    {
        if (0 == endTicks)
            return string.Empty;

        return startTicks.ToString(CultureInfo.InvariantCulture) + "|" + endTicks.ToString(CultureInfo.InvariantCulture);
    }
}
