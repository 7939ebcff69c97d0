/*
 * Declares the MovoEther.dll entry points whose signatures do not depend on data width, and
 * MovoAPI forwards to them. Text parameters are StringBuilder, which the runtime marshals as a
 * writable ANSI buffer sized by the builder's capacity and copies back after the call. Ref
 * parameters pass a pointer to the caller's variable. The DLL is located and each export bound on
 * its first call, so a missing DLL or export surfaces there as DllNotFoundException or
 * EntryPointNotFoundException.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace MovoEtherVB.Elvira
{
    /// <summary>
    /// ComVisible(false) keeps these raw bindings out of what COM clients can see.
    /// </summary>
    [ComVisible(false)]
    public class wrap_n
    {
        /// <summary>
        /// ExactSpelling = true makes the runtime look up exactly this export name, without trying
        /// an A or W suffix. SetLastError = true saves the thread's last Win32 error after the
        /// call, where Marshal.GetLastWin32Error can read it.
        /// </summary>
        [DllImport("MovoEther.dll", EntryPoint = "GetLibVersion", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern void GetLibVersion(StringBuilder szVer);

        /// <summary>
        /// Plain ints are blittable, so they pass as is with no conversion.
        /// </summary>
        [DllImport("MovoEther.dll", EntryPoint = "SearchInterface", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int SearchInterface(int iDevSel);

        [DllImport("MovoEther.dll", EntryPoint = "GetInterfaceNum", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int GetInterfaceNum(int iDevSel);

        /// <summary>
        /// szIP is filled by native code, and pIP points at the caller's int, which is written in
        /// place.
        /// </summary>
        [DllImport("MovoEther.dll", EntryPoint = "GetHostIP", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int GetHostIP(int iDevSel, int iInterface, StringBuilder szIP, ref int pIP);

        [DllImport("MovoEther.dll", EntryPoint = "GetHostSN", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int GetHostSN(int iDevSel, int iInterface, StringBuilder szSN, ref int pSN);

        [DllImport("MovoEther.dll", EntryPoint = "SetInterface", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int SetInterface(int iDevSel, int iInterface);

        [DllImport("MovoEther.dll", EntryPoint = "ConnectAll", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int ConnectAll(int iDevSel, StringBuilder szList);

        [DllImport("MovoEther.dll", EntryPoint = "ConnectGroup", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int ConnectGroup(int iDevSel, StringBuilder szList);

        /// <summary>
        /// With CharSet.Ansi, pMvID is marshalled as a pointer to a single ANSI byte and converted
        /// back to a char on return.
        /// </summary>
        [DllImport("MovoEther.dll", EntryPoint = "AddDevice", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int AddDevice(int iDevSel, ref char pMvID, StringBuilder szIP);

        /// <summary>
        /// The export is declared void, so no status comes back from it.
        /// </summary>
        [DllImport("MovoEther.dll", EntryPoint = "DisconnectAll", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern void DisconnectAll(int iDevSel);

        [DllImport("MovoEther.dll", EntryPoint = "DisconnectGroup", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern void DisconnectGroup(int iDevSel, StringBuilder szList);

        /// <summary>
        /// Native code may use only as much of the buffer as the builder's capacity allows, which
        /// MovoAPI sets to 224 characters for this call.
        /// </summary>
        [DllImport("MovoEther.dll", EntryPoint = "GetConnectedDeviceInfo", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int GetConnectedDeviceInfo(int iDevSel, StringBuilder szList);

        [DllImport("MovoEther.dll", EntryPoint = "GetAllDeviceInfo", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int GetAllDeviceInfo(int iDevSel, StringBuilder szList);

        [DllImport("MovoEther.dll", EntryPoint = "SearchDevice", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int SearchDevice(int iDevSel, StringBuilder szList);

        /// <summary>
        /// MvID passes by value as a single ANSI byte because of CharSet.Ansi.
        /// </summary>
        [DllImport("MovoEther.dll", EntryPoint = "CheckInit", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int CheckInit(int iDevSel, char MvID);

        [DllImport("MovoEther.dll", EntryPoint = "SetComID", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int SetComID(int iDevSel, char CommID);

        [DllImport("MovoEther.dll", EntryPoint = "GetComID", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int GetComID(int iDevSel, ref char pCommID);

        /// <summary>
        /// src is a StringBuilder rather than a string, so it is marshalled in and out, and native
        /// changes come back to MovoAPI.
        /// </summary>
        [DllImport("MovoEther.dll", EntryPoint = "SendCom", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int SendCom(int iDevSel, StringBuilder src);

        [DllImport("MovoEther.dll", EntryPoint = "RecvCom", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int RecvCom(int iDevSel, StringBuilder dest);

        /// <summary>
        /// COM_BIN is marshalled by reference according to its managed layout, which must match
        /// what the export expects.
        /// </summary>
        [DllImport("MovoEther.dll", EntryPoint = "GetComAddr", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int GetComAddr(int iDevSel, StringBuilder src, ref COM_BIN pCombin);

        /// <summary>
        /// DDA_INFO is passed by reference, and InitDda and SetDda share this struct type.
        /// </summary>
        [DllImport("MovoEther.dll", EntryPoint = "InitDda", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int InitDda(int iDevSel, char MvID, int S_time, int mode, int feedfwd, ref DDA_INFO pInfo);

        [DllImport("MovoEther.dll", EntryPoint = "SetDda", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int SetDda(int iDevSel, char MvID, int number, ref DDA_DATA src, ref DDA_DATA dest, ref DDA_INFO pInfo);

        /// <summary>
        /// UInt16 is used both for max and for the count written through pNumber, matching the u16
        /// in the listing in MovoAPI.
        /// </summary>
        [DllImport("MovoEther.dll", EntryPoint = "GetLog", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int GetLog(int iDevSel, char MvID, UInt16 max, ref UInt16 pNumber, ref DDA_DATA dest);

        [DllImport("MovoEther.dll", EntryPoint = "GetError", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int GetError(int iDevSel);

        [DllImport("MovoEther.dll", EntryPoint = "GetErrorText", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int GetErrorText(int iDevSel, StringBuilder dest);

        /// <summary>
        /// This takes only the text buffer, and its int return is the converted number.
        /// </summary>
        [DllImport("MovoEther.dll", EntryPoint = "Movo_HexToInt", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int Movo_HexToInt(StringBuilder szHex);

        [DllImport("MovoEther.dll", EntryPoint = "Movo_SetTimeout", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int Movo_SetTimeout(int iDevSel, int iLength);

        /// <summary>
        /// The timeout length is written back through a pointer to the caller's int.
        /// </summary>
        [DllImport("MovoEther.dll", EntryPoint = "Movo_GetTimeout", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int Movo_GetTimeout(int iDevSel, ref int piLength);
    }
}
