/*
 * Adapts a case-insensitive comparer to IComparer for sorting entries without regard to case.
 */
using System;



using System.Collections;

using System.Windows.Forms;






namespace Sorting

{
    public class CaseInsensitiveSorter : IComparer
    {
        int IComparer.Compare(Object x, Object y)
        {
            return (new System.Collections.CaseInsensitiveComparer()).Compare(x, y);
        }
    }
}
