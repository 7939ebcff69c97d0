/*
 * Wraps one int sample; SetDda reads an array of these and GetLog fills one with positions.
 */
using System.Runtime.InteropServices;

namespace MovoEtherVB.Elvira
{
    //*******************************************
    //* One DDA sample
    //*******************************************
    [StructLayout(LayoutKind.Sequential)]
    public struct DDA_DATA
    {
        public int data;
    }
}
