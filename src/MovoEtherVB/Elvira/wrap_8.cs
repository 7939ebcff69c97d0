/*
 * Binds the same four MovoEther.dll exports with the data argument as an unsigned byte passed by
 * reference, so native code gets a pointer to a single byte. MovoAPI's _8 methods call these
 * bindings.
 */
using System.Runtime.InteropServices;

namespace MovoEtherVB.Elvira
{
    [ComVisible(false)]
    public class wrap_8
    {
        [DllImport("MovoEther.dll", EntryPoint = "DataRequest", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int DataRequest(int iDevSel, char MvID, int target, ref MOVO_VAR pMVar, ref byte src);

        [DllImport("MovoEther.dll", EntryPoint = "GetValue", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int GetValue(int iDevSel, char MvID, ref byte dest);

        [DllImport("MovoEther.dll", EntryPoint = "Movo_DataIO", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int Movo_DataIO(int iDevSel, char MvID, ref MOVO_VAR2 pMVar2, ref byte data);

        [DllImport("MovoEther.dll", EntryPoint = "Movo_ComAddrIO", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int Movo_ComAddrIO(int iDevSel, char MvID, int mode, ref COM_BIN pCombin, ref byte data);
    }
}
