/*
 * Carries the id from InitDda into SetDda, which refuses a changed id with MOVO_NAK_WID.
 */
using System.Runtime.InteropServices;

namespace MovoEtherVB.Elvira
{
    //*******************************************
    //* Report ID that InitDda assigns
    //*******************************************
    [StructLayout(LayoutKind.Sequential)]
    public struct DDA_INFO
    {
        public int id;
    }
}
