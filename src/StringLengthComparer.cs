/*
 * Non-generic comparer that orders strings longest first, puts nulls after all strings and treats
 * equal lengths as 0; a non-string argument fails the cast.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// string长度比较器
/// </summary>
public class StringLengthComparer : IComparer
{
    public int Compare(object x, object y)
    {
        if(x == null)
            return y == null ? 0 : 1;
        if(y == null)
            return -1;
        string strA = (string)x;
        string strB = (string)y;
        if (strA.Length > strB.Length)
            return -1;
        if (strA.Length < strB.Length)
            return 1;
        return 0;
    }

}
