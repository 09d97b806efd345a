/*
 * Reads and validates twelve-character numeric licence keys whose logical digits are scattered
 * across the string by the position table key_magic_array. Logical digits 0 to 5 hold a start date
 * and a period digit, 6 to 9 and 10 to 11 hold two values that CheckKey ties together with a
 * modulus rule. Each date method rebuilds the same six-character string on its own; only
 * GetDaysToExpiration runs CheckKey first, so the others throw on short or non-numeric keys.
 */
using System;
using System.Text;

namespace Crypter
{
public class Key
{
    /// <summary>
    /// Logical digit i is read from key[key_magic_array[i]], so for example the period digit
    /// (logical index 5) sits at key position 2.
    /// </summary>
    private byte[] key_magic_array = new byte[] {3, 11, 4, 7, 1, 2, 8, 10, 5, 0, 6, 9};
    /// <summary>
    /// Validity lengths in days, indexed by the period digit; a period digit above 4 makes the
    /// lookups below throw IndexOutOfRangeException.
    /// </summary>
    private int[] VALIDYTY = new int[] { 1, 31, 93, 186, 372 };

    public int GetKeyPeriod(string key)
    {
       int period = int.Parse(key[key_magic_array[5]].ToString());
       return period;
    }

    public DateTime GetInstallDate(string key)
    {
        StringBuilder SD = new StringBuilder("");

        SD.Append(key[key_magic_array[0]])
            .Append(key[key_magic_array[1]])
            .Append(key[key_magic_array[2]])
            .Append(key[key_magic_array[3]])
            .Append(key[key_magic_array[4]])
            .Append(key[key_magic_array[5]]);

        string sd = SD.ToString();

        // The year digit is appended to "200", so only 2000 to 2009 can be encoded, e.g. "5" gives
        // 2005; a month or day outside the calendar makes the DateTime constructor throw.
        int y = int.Parse("200" + sd[0]);
        int m = int.Parse("" + sd[1] + sd[2]);
        int d = int.Parse("" + sd[3] + sd[4]);
        DateTime dt = new DateTime(y, m, d);
        
        return dt;
    }
    public DateTime GetExpireDate(string key)
    {
        StringBuilder SD = new StringBuilder("");

        SD.Append(key[key_magic_array[0]])
            .Append(key[key_magic_array[1]])
            .Append(key[key_magic_array[2]])
            .Append(key[key_magic_array[3]])
            .Append(key[key_magic_array[4]])
            .Append(key[key_magic_array[5]]);

        string sd = SD.ToString();

        int y = int.Parse("200" + sd[0]);
        int m = int.Parse("" + sd[1] + sd[2]);
        int d = int.Parse("" + sd[3] + sd[4]);
        int p = int.Parse("" + sd[5]);

        DateTime dt = new DateTime(y, m, d);
        // Period digit 2, for example, adds 93 days to the start date.
        dt = dt.AddDays(VALIDYTY[p]);
        return dt;
    }
    public int GetDaysToExpiration(string key)
    {
        // Returns -1 for a key that fails CheckKey, before any parsing can throw.
        if (!CheckKey(key)) return -1;
        StringBuilder SD = new StringBuilder("");

        SD.Append(key[key_magic_array[0]])
            .Append(key[key_magic_array[1]])
            .Append(key[key_magic_array[2]])
            .Append(key[key_magic_array[3]])
            .Append(key[key_magic_array[4]])
            .Append(key[key_magic_array[5]]);

        string sd = SD.ToString();

        int y = int.Parse("200" + sd[0]);
        int m = int.Parse("" + sd[1] + sd[2]);
        int d = int.Parse("" + sd[3] + sd[4]);
        int p = int.Parse("" + sd[5]);

        DateTime dt = new DateTime(y, m, d);
        dt = dt.AddDays(VALIDYTY[p]);
        
        TimeSpan ts = dt - System.DateTime.Now;
       
        // Days truncates toward zero, so 12 hours left returns 0 and 36 hours past returns -1.
        return ts.Days;
    }

    public bool CheckKey(string key)
    {
        // The length test comes first so that every index in key_magic_array (0 to 11) is in
        // range.
        if (key.Length != 12) return false;
        StringBuilder SD = new StringBuilder("");
        StringBuilder DY = new StringBuilder("");
        StringBuilder CI = new StringBuilder("");
        SD.Append(key[key_magic_array[0]])
            .Append(key[key_magic_array[1]])
            .Append(key[key_magic_array[2]])
            .Append(key[key_magic_array[3]])
            .Append(key[key_magic_array[4]])
            .Append(key[key_magic_array[5]]);

        DY.Append(key[key_magic_array[6]])
            .Append(key[key_magic_array[7]])
            .Append(key[key_magic_array[8]])
            .Append(key[key_magic_array[9]]);

        CI.Append(key[key_magic_array[10]])
            .Append(key[key_magic_array[11]]);

        int sdValue, dyValue, ciValue;
        if (!int.TryParse(SD.ToString(), out sdValue) || !int.TryParse(DY.ToString(), out dyValue) || !int.TryParse(CI.ToString(), out ciValue)) return false;
        // Example: a start group of 512250 and a second group of 1000 differ by 511250, which
        // leaves 12 after division by 91, so the last two logical digits must read 12.
        return (Math.Abs(sdValue - dyValue) % 91 == ciValue) ? true : false;
    }
}
}
