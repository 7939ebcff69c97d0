/*
 * Gives .NET callers a typed front end to the native MovoEther.dll. Each public method forwards
 * its arguments to a static P/Invoke binding, picking wrap_n, or wrap_8, wrap_16 or wrap_32 when a
 * value is 8, 16 or 32 bits wide, and returns the native int unchanged. Text results travel
 * through a StringBuilder that the method allocates, sometimes seeds from the caller's ref string,
 * lets the native call fill, and then copies back into that ref string. The class has no fields,
 * so nothing is shared between calls on the C# side and no call order is enforced here.
 */
using System;
using System.Linq;
using System.Text;

namespace MovoEtherVB.Elvira
{
    /// <summary>
    /// Apart from the constants, every member is a pass-through, and MOVO_MAX_DEV also sizes the
    /// device-list buffers used further down.
    /// </summary>
    public class MovoAPI
    {
        // Max number of devices per device selector
        public const int MOVO_MAX_DEV = 32;
        // Max transfer bytecode size per fnc call
        public const int MOVO_MAX_DDA = 60;
        // Max log size per dev
        public const int MOVO_MAX_LOG = 50;
        // Max size of max device ID around the ring communicator
        public const int MOVO_MAX_XFER = 100;
        // Error returns
        public const int MOVO_SUCCESS = 0;
        /// <summary>
        /// The wrappers pass the native int through untouched, so callers compare it against these
        /// two values themselves, and any other value the library returns also reaches them.
        /// </summary>
        public const int MOVO_FAILURE = -1;
        // Data mode parameters
        public const int MOVO_NODATA = 0;
        public const int MOVO_HASDATA = 1;
        // Some Defines for Commands
        public const ushort MOVO_SET8 = 0x0001;
        public const ushort MOVO_SET16 = 0x0002;
        public const ushort MOVO_SET32 = 0x0004;
        public const ushort MOVO_GET8 = 0x0005;
        public const ushort MOVO_GET16 = 0x0006;
        public const ushort MOVO_GET32 = 0x0008;
        public const ushort MOVO_RET8 = 0x0009;
        public const ushort MOVO_RET16 = 0x000A;
        public const ushort MOVO_RET32 = 0x000C;
        // Some Defines for Errors
        public const int MOVO_NAK_BUSY = 0xE000;
        public const int MOVO_NAK_WDATA = 0xE001;
        public const int MOVO_NAK_WADRS = 0xE002;
        public const int MOVO_NAK_WSIZE = 0xE003;
        public const int MOVO_NAK_UNDEF = 0xE00F;
        public const int MOVO_NAK_CONN = 0xE020;
        public const int MOVO_NAK_WARG = 0xE021;
        public const int MOVO_NAK_IBUF = 0xE022;
        public const int MOVO_NAK_WID = 0xE023;
        public const int MOVO_NAK_TOUT = 0xE024;
        public const int MOVO_NAK_FULL = 0xE025;
        public const int MOVO_NAK_NODEV = 0xE026;
        public const int MOVO_NAK_NODATA = 0xE027;
        public const int MOVO_NAK_NODLL = 0xE030;
        public const int MOVO_NAK_SEND = 0xE040;
        public const int MOVO_NAK_RECV = 0xE041;
        public const int MOVO_NAK_WIP = 0xE042;

        /// <summary>
        /// Nothing is set up here. MovoEther.dll is loaded on the first call to a wrapper method,
        /// so constructing MovoAPI cannot fail even when the DLL is absent.
        /// </summary>
        public MovoAPI() { }

        /// <summary>
        /// strVer is ref only to receive the result. Its incoming value is ignored, because the
        /// 64-character buffer starts empty and is copied out after the native call fills it.
        /// </summary>
        public void GetLibVersion(ref string strVer)
        {
            StringBuilder sb = new StringBuilder(64);

            wrap_n.GetLibVersion(sb);

            strVer = sb.ToString();
        }

        /*///////////////////////////////////////////////////////////////////
	        fId functions
	        1)Search Function
	        > signed SearchInterface (int iDevSel);
	        > signed GetInterfaceNum (int iDevSel);
	        > signed GetHostIP (int iDevSel, int iInterface, char* szIP, int* pIP);
	        > signed GetHostSN (int iDevSel, int iInterface, char* szSN, int* pSN);
	        > signed SetInterface (int iDevSel, int iInterface);
	        > signed ConnectAll (int iDevSel, char* szList);
	        > signed ConnectGroup (int iDevSel, char* szList);
	        > signed AddDevice (int iDevSel, char* pMvID, char* szIP);
	        > signed DisconnectAll (int iDevSel);
	        > signed DisconnectGroup (int iDevSel, char* szList);
	        > signed GetConnectedDeviceInfo (int iDevSel, char* szList);
	        > signed GetAllDeviceInfo (int iDevSel, char* szList);
	        > signed SearchDevice (int iDevSel, char* szList);

	        2)Device Comunication
	        > signed CheckInit (int iDevSel, char MvID);
	        > signed SetComID (int iDevSel, char CommID);
	        > signed GetComID (int iDevSel, char* pCommID);
	        > signed SendCom (int iDevSel, char* szSrc);
	        > signed RecvCom (int iDevSel, char* szDest);

	        3)Movo_DataIO
	        > signed GetComAddr (int iDevSel, char* szSrc, COM_BIN* pCombin);
	        > signed DataRequest (int iDevSel, char MvID, signed target, MOVO_VAR* pMVar, [u8,16,32] src);
	        > signed GetValue (int iDevSel, char MvID, u8* dest);
	        > signed InitDda (int iDevSel, char MvID, signed S_time, signed mode, signed feedfwd, DDA_INFO* pInfo);
	        > signed SetDda (int iDevSel, char MvID, signed number, DDA_DATA* src, DDA_DATA* dest, DDA_INFO* pInfo);
	        > signed GetLog (int iDevSel, char MvID, u16 max, u16* pNumber, DDA_DATA* dest);

	        4)Movo_ErrorProcess
	        > signed GetError (int iDevSel);
	        > signed GetErrorText (int iDevSel, char* szDest);

	        5)THE END
        ///////////////////////////////////////////////////////////////////// */



        // Search Function
        //*******************************************
        //* Search Interface on the specified host
        //* return: number of accessable Interfaces
        //*******************************************
        public int SearchInterface(int iDevSel)
        {
            int iRetVal;
            // The result is a count rather than a status, so 0 means no interface was found, even
            // though it equals MOVO_SUCCESS.
            iRetVal = wrap_n.SearchInterface(iDevSel);
            return iRetVal;
        }

        //*******************************************
        //* Get Interface number on the specified host
        //* return: number of accessable Interfaces
        //*******************************************
        public int GetInterfaceNum(int iDevSel)
        {
            int iRetVal;
            iRetVal = wrap_n.GetInterfaceNum(iDevSel);
            return iRetVal;
        }

        //********************************************
        //* Get Host Info on the specified Interface
        //* return: MOVO_SUCCESS or MOVO_FAILURE
        //********************************************
        public int GetHostIP(int iDevSel, int iInterface, ref string strIP, ref int pIP)
        {
            int iRetVal;
            // The buffer starts empty, so the incoming strIP is discarded. Native code writes the
            // address text into the buffer and fills pIP in place through its ref.
            StringBuilder sb = new StringBuilder(64);

            iRetVal = wrap_n.GetHostIP(iDevSel, iInterface, sb, ref pIP);
            // strIP is assigned whether or not the call succeeded, so on failure it holds whatever
            // the buffer contains, possibly an empty string.
            strIP = sb.ToString();
            return iRetVal;
        }

        //********************************************
        //* Get Host Info on the specified Interface
        //* return: MOVO_SUCCESS or MOVO_FAILURE
        //********************************************
        public int GetHostSN(int iDevSel, int iInterface, ref string strSN, ref int pSN)
        {
            int iRetVal;
            StringBuilder sb = new StringBuilder(64);

            // Unlike GetHostIP, this copies the caller's strSN into the buffer first, so native
            // code sees it as the buffer's initial contents. A null strSN appends nothing, and
            // text longer than 64 characters grows the capacity and therefore the buffer handed
            // over.
            sb.Append(strSN);
            iRetVal = wrap_n.GetHostSN(iDevSel, iInterface, sb, ref pSN);
            strSN = sb.ToString();
            return iRetVal;
        }

        //********************************************
        //* Set current Interface on the specified host
        //* return: MOVO_SUCCESS or MOVO_FAILURE
        //********************************************
        public int SetInterface(int iDevSel, int iInterface)
        {
            int iRetVal;
            iRetVal = wrap_n.SetInterface(iDevSel, iInterface);
            return iRetVal;
        }

        //************************************************************
        //* Search All device on the current interface for connection
        //* return: MOVO_SUCCESS or MOVO_FAILURE
        //************************************************************
        public int ConnectAll(int iDevSel, ref string strList)
        {
            int iRetVal;
            // This is output only. The buffer starts empty and its 64-character capacity bounds
            // the list that native code can return in strList.
            StringBuilder sb = new StringBuilder(64);

            iRetVal = wrap_n.ConnectAll(iDevSel, sb);
            strList = sb.ToString();
            return iRetVal;
        }

        //********************************************************
        //* Search specified device on the current interface
        //* Input device MvID sequentialy in szList.
        //* return: MOVO_SUCCESS or MOVO_FAILURE
        //********************************************************
        public int ConnectGroup(int iDevSel, ref string strList)
        {
            int iRetVal;
            StringBuilder sb = new StringBuilder(64);

            // The caller's MvID list is seeded into the buffer as input. The same buffer is copied
            // back afterwards, so strList ends up holding whatever native code left there, which
            // may differ from the input.
            sb.Append(strList);
            iRetVal = wrap_n.ConnectGroup(iDevSel, sb);
            strList = sb.ToString();
            return iRetVal;
        }

        //********************************************
        //* Manualy added for the specified device
        //* Input IP Addr for device szIP
        //* On return pMvID has the assigned MvID.
        //* return: MOVO_SUCCESS or MOVO_FAILURE
        //********************************************
        public int AddDevice(int iDevSel, ref char pMvID, ref string strIP)
        {
            int iRetVal;
            StringBuilder sb = new StringBuilder(64);

            // strIP goes in as buffer text, and pMvID comes back by ref. Because of CharSet.Ansi,
            // the char travels as a single ANSI byte.
            sb.Append(strIP);
            iRetVal = wrap_n.AddDevice(iDevSel, ref pMvID, sb);
            // strIP is rewritten from the buffer, so it stays equal to the input unless native
            // code changed the buffer.
            strIP = sb.ToString();
            return iRetVal;
        }

        //*******************************************
        //* Disconnect All device on the current interface
        //* return: None
        //******************************************
        public void DisconnectAll(int iDevSel)
        {
            // The native export is void, so this method has no way to report a failure.
            wrap_n.DisconnectAll(iDevSel);
        }

        //*******************************************
        //* Disconnect specified device on the current interface
        //* Input device MvID sequentialy in szList.
        //* return: None
        //******************************************
        public void DisconnectGroup(int iDevSel, ref string strList)
        {
            StringBuilder sb = new StringBuilder(64);

            // The list is seeded the same way as in ConnectGroup and is copied back into strList,
            // although no status is returned.
            sb.Append(strList);
            wrap_n.DisconnectGroup(iDevSel, sb);
            strList = sb.ToString();
        }

        //*******************************************
        //* Search All connected device
        //* On return szList holds info as follows "MvIP DevID(bytes) Version" independ by ','
        //* szList[0] ... szList[2] Dev IP
        //* szList[3] ... szList[3] DEV ID
        //* szList[5] ... szList[5] Ver Number
        //* return: MOVO_SUCCESS or MOVO_FAILURE
        //*******************************************
        public int GetConnectedDeviceInfo(int iDevSel, ref string strList)
        {
            int iRetVal;
            // The capacity is MOVO_MAX_DEV * 7 = 32 * 7 = 224 characters, seven for each possible
            // device. Changing MOVO_MAX_DEV rescales this buffer and the two below.
            StringBuilder sb = new StringBuilder(MOVO_MAX_DEV * 7);

            iRetVal = wrap_n.GetConnectedDeviceInfo(iDevSel, sb);
            strList = sb.ToString();
            return iRetVal;
        }

        //********************************************
        //* Search All device on the current interface
        //* On return szList holds info as follows "MvIP DevID(bytes) Version SerialNum" independ by ','
        //* szList[0] ... szList[2] Dev IP
        //* szList[3] ... szList[3] DEV ID
        //* szList[4] ... szList[4] Ver Number
        //* szList[6] ... szList[11] Dev Serial Number
        //* return: MOVO_SUCCESS or MOVO_FAILURE
        //********************************************
        public int GetAllDeviceInfo(int iDevSel, ref string strList)
        {
            int iRetVal;
            // The capacity is MOVO_MAX_DEV * 13 = 416 characters, thirteen for each of the 32
            // devices, which is longer per device than the seven GetConnectedDeviceInfo allows.
            StringBuilder sb = new StringBuilder(MOVO_MAX_DEV * 13);

            iRetVal = wrap_n.GetAllDeviceInfo(iDevSel, sb);
            strList = sb.ToString();
            return iRetVal;
        }

        // Device pinging
        //**********************************************
        //* Search Available device
        //* On return szList holds available device info "MvIP" independ by ','
        //* return: the number of device
        //**********************************************
        public int SearchDevice(int iDevSel, ref string strList)
        {
            int iRetVal;
            // The capacity is MOVO_MAX_DEV * 4 = 128 characters. The return value is a device
            // count, so "no devices" and MOVO_SUCCESS are both 0.
            StringBuilder sb = new StringBuilder(MOVO_MAX_DEV * 4);

            iRetVal = wrap_n.SearchDevice(iDevSel, sb);
            strList = sb.ToString();
            return iRetVal;
        }

        // Device Communication
        //***********************************************
        //* Check Data Request Initialize
        //* return: 1 if init request exists else 0
        //***********************************************
        public int CheckInit(int iDevSel, char MvID)
        {
            int iRetVal;
            // The 0 or 1 result is itself the answer, so 0 here means no pending request rather
            // than MOVO_SUCCESS. MvID is passed as one ANSI byte.
            iRetVal = wrap_n.CheckInit(iDevSel, MvID);
            return iRetVal;
        }

        //************************************************************
        //* Set Com Identifier
        //* return: MOVO_SUCCESS or MOVO_FAILURE
        //************************************************************
        public int SetComID(int iDevSel, char CommID)
        {
            int iRetVal;
            // CommID, like every char argument here, is marshalled as a single ANSI byte because
            // the bindings use CharSet.Ansi.
            iRetVal = wrap_n.SetComID(iDevSel, CommID);
            return iRetVal;
        }

        //***********************************************
        //* Get Com Identifier
        //* On return pCommID holds current assigned Id
        //* return: MOVO_SUCCESS or MOVO_FAILURE
        //***********************************************
        public int GetComID(int iDevSel, ref char pCommID)
        {
            int iRetVal;
            // pCommID is exchanged by reference as one ANSI byte and turned back into a char on
            // return, so only characters in the ANSI code page survive the round trip.
            iRetVal = wrap_n.GetComID(iDevSel, ref pCommID);
            return iRetVal;
        }

        //********************************************************
        //* Send Data
        //* return: MOVO_SUCCESS or MOVO_FAILURE
        //********************************************************
        public int SendCom(int iDevSel, ref string strSrc)
        {
            int iRetVal;
            StringBuilder sb = new StringBuilder(64);

            // The text to send is seeded into the buffer. strSrc is written back afterwards, so it
            // reflects any change native code made to the buffer.
            sb.Append(strSrc);
            iRetVal = wrap_n.SendCom(iDevSel, sb);
            strSrc = sb.ToString();
            return iRetVal;
        }

        //***************************************************
        //* Recieve Data
        //* return: MOVO_SUCCESS or MOVO_FAILURE
        //**************************************************
        public int RecvCom(int iDevSel, ref string strDest)
        {
            int iRetVal;
            // Received text must fit the 64-character buffer, and strDest is replaced whether or
            // not the call succeeded.
            StringBuilder sb = new StringBuilder(64);

            iRetVal = wrap_n.RecvCom(iDevSel, sb);
            strDest = sb.ToString();
            return iRetVal;
        }

        //***************************************************
        //* Get Com Address Binary
        //* On return pCombin holds data for communication
        //* return: MOVO_SUCCESS or MOVO_FAILURE
        //**************************************************
        public int GetComAddr(int iDevSel, ref string strSrc, ref COM_BIN pCombin)
        {
            int iRetVal;
            StringBuilder sb = new StringBuilder(64);

            // strSrc is seeded as input text, and the binary result is written into pCombin by
            // reference, visible to the caller on return.
            sb.Append(strSrc);
            iRetVal = wrap_n.GetComAddr(iDevSel, sb, ref pCombin);
            strSrc = sb.ToString();
            return iRetVal;
        }

        //***********************************************
        //* Data Requist
        //* Master requist the data transter
        //* src and dest are both original data
        //* return: MOVO_SUCCESS or MOVO_FAILURE
        //***********************************************
        public int DataRequest_8(int iDevSel, char MvID, int target, ref MOVO_VAR pMVar, ref byte src)
        {
            int iRetVal;
            // The _8, _16 and _32 variants differ only in the wrap_ class they call. That class's
            // ref type (byte, short or int) decides how many bytes native code reads and writes at
            // src, so the variant must match the size of the value.
            iRetVal = wrap_8.DataRequest(iDevSel, MvID, target, ref pMVar, ref src);
            return iRetVal;
        }

        /// <summary>
        /// src is a signed short, so a 16-bit pattern such as 0xFFFF is passed as -1.
        /// </summary>
        public int DataRequest_16(int iDevSel, char MvID, int target, ref MOVO_VAR pMVar, ref short src)
        {
            int iRetVal;
            iRetVal = wrap_16.DataRequest(iDevSel, MvID, target, ref pMVar, ref src);
            return iRetVal;
        }

        /// <summary>
        /// The int covers every 32-bit pattern, so 0xFFFFFFFF is passed as -1.
        /// </summary>
        public int DataRequest_32(int iDevSel, char MvID, int target, ref MOVO_VAR pMVar, ref int src)
        {
            int iRetVal;
            iRetVal = wrap_32.DataRequest(iDevSel, MvID, target, ref pMVar, ref src);
            return iRetVal;
        }

        //***********************************************
        //* Get Latste data
        //* On return dest holds requested data
        //* return: MOVO_SUCCESS or MOVO_FAILURE
        //***********************************************
        public int GetValue_8(int iDevSel, char MvID, ref byte dest)
        {
            int iRetVal;
            // The value is read back into a byte, so it always arrives in the range 0 to 255.
            iRetVal = wrap_8.GetValue(iDevSel, MvID, ref dest);
            return iRetVal;
        }

        /// <summary>
        /// dest is a signed short, so a value of 0x8000 arrives as -32768. Mask the result with
        /// 0xFFFF to read it as unsigned.
        /// </summary>
        public int GetValue_16(int iDevSel, char MvID, ref short dest)
        {
            int iRetVal;
            iRetVal = wrap_16.GetValue(iDevSel, MvID, ref dest);
            return iRetVal;
        }

        /// <summary>
        /// dest receives all 32 bits, and patterns from 0x80000000 upward appear negative in the
        /// int.
        /// </summary>
        public int GetValue_32(int iDevSel, char MvID, ref int dest)
        {
            int iRetVal;
            iRetVal = wrap_32.GetValue(iDevSel, MvID, ref dest);
            return iRetVal;
        }

        //*******************************************************
        //* Initial DDA Pram
        //* On return pInfo holds assigned report ID for DDA
        //* return: MOVO_SUCCESS or MOVO_FAILURE
        //*******************************************************
        public int InitDda(int iDevSel, char MvID, int S_time, int mode, int feedfwd, ref DDA_INFO pInfo)
        {
            int iRetVal;
            // S_time, mode and feedfwd go to native unchanged. pInfo is filled by reference and
            // has the same DDA_INFO type that SetDda takes.
            iRetVal = wrap_n.InitDda(iDevSel, MvID, S_time, mode, feedfwd, ref pInfo);
            return iRetVal;
        }

        //*******************************************************
        //* Send DDA data and Get last data
        //* On return src holds latest data for DDA transaction
        //* return: MOVO_SUCCESS or MOVO_FAILURE
        //*******************************************************
        public int SetDda(int iDevSel, char MvID, int number, ref DDA_DATA src, ref DDA_DATA dest, ref DDA_INFO pInfo)
        {
            int iRetVal;
            // src, dest and pInfo are all passed by reference in a single call, so any of the
            // three may come back changed.
            iRetVal = wrap_n.SetDda(iDevSel, MvID, number, ref src, ref dest, ref pInfo);
            return iRetVal;
        }

        //********************************************************
        //* Get recorded data
        //* On return pNumber has recorded data number
        //* On return dest holds Recorded data
        //* return: MOVO_SUCCESS or MOVO_FAILURE, size: max 50 byte 
        //********************************************************
        public int GetLog(int iDevSel, char MvID, ushort max, ref ushort pNumber, ref DDA_DATA dest)
        {
            int iRetVal;
            // max goes to native as an unchanged UInt16, so values up to 65535 reach it. pNumber
            // and dest are filled by reference.
            iRetVal = wrap_n.GetLog(iDevSel, MvID, max, ref pNumber, ref dest);
            return iRetVal;
        }

        //********************************************************
        //* Error Function
        //********************************************************
        public int GetError(int iDevSel)
        {
            int iRetVal;
            // The native int is returned directly. The NAK constants are int, so they can be
            // compared with it without a cast.
            iRetVal = wrap_n.GetError(iDevSel);
            return iRetVal;
        }

        /// <summary>
        /// The text comes back through a 64-character buffer that starts empty, so the incoming
        /// strDest is discarded, and the int return passes through as is.
        /// </summary>
        public int GetErrorText(int iDevSel, ref string strDest)
        {
            int iRetVal;
            StringBuilder sb = new StringBuilder(64);

            iRetVal = wrap_n.GetErrorText(iDevSel, sb);
            strDest = sb.ToString();
            return iRetVal;
        }

        // Movo_DataIO
        //*******************************************************
        //* Execute Data Input Output
        //* return: MOVO_SUCCESS or MOVO_FAILURE
        //*******************************************************
        public int Movo_DataIO_8(int iDevSel, char MvID, ref MOVO_VAR2 pMVar2, ref byte data)
        {
            int iRetVal;
            // Movo_DataIO takes a MOVO_VAR2 where DataRequest takes a MOVO_VAR. data moves by
            // reference in both directions, with its width fixed by wrap_8.
            iRetVal = wrap_8.Movo_DataIO(iDevSel, MvID, ref pMVar2, ref data);
            return iRetVal;
        }

        //*******************************************************
        //* Execute Data Input Output
        //* return: MOVO_SUCCESS or MOVO_FAILURE
        //*******************************************************
        public int Movo_DataIO_16(int iDevSel, char MvID, ref MOVO_VAR2 pMVar2, ref short data)
        {
            int iRetVal;
            // data is a signed short, so as with GetValue_16, 16-bit patterns from 0x8000 upward
            // read as negative.
            iRetVal = wrap_16.Movo_DataIO(iDevSel, MvID, ref pMVar2, ref data);
            return iRetVal;
        }

        //*******************************************************
        //* Execute Data Input Output
        //* return: MOVO_SUCCESS or MOVO_FAILURE
        //*******************************************************
        public int Movo_DataIO_32(int iDevSel, char MvID, ref MOVO_VAR2 pMVar2, ref int data)
        {
            int iRetVal;
            iRetVal = wrap_32.Movo_DataIO(iDevSel, MvID, ref pMVar2, ref data);
            return iRetVal;
        }

        //*************************************************************
        //* Execute Data Input Output
        //* return: MOVO_SUCCESS or MOVO_FAILURE
        //*************************************************************
        public int Movo_ComAddrIO_8(int iDevSel, char MvID, int mode, ref COM_BIN pCombin, ref byte data)
        {
            int iRetVal;
            // This takes mode and a COM_BIN, the type GetComAddr fills, in place of a MOVO_VAR2,
            // and again the wrap_ class sets the data width.
            iRetVal = wrap_8.Movo_ComAddrIO(iDevSel, MvID, mode, ref pCombin, ref data);
            return iRetVal;
        }

        //*************************************************************
        //* Execute Data Input Output
        //* return: MOVO_SUCCESS or MOVO_FAILURE
        //*************************************************************
        public int Movo_ComAddrIO_16(int iDevSel, char MvID, int mode, ref COM_BIN pCombin, ref short data)
        {
            int iRetVal;
            iRetVal = wrap_16.Movo_ComAddrIO(iDevSel, MvID, mode, ref pCombin, ref data);
            return iRetVal;
        }

        //**************************************************************
        //* Execute Data Input Output
        //* return: MOVO_SUCCESS or MOVO_FAILURE
        //**************************************************************
        public int Movo_ComAddrIO_32(int iDevSel, char MvID, int mode, ref COM_BIN pCombin, ref int data)
        {
            int iRetVal;
            iRetVal = wrap_32.Movo_ComAddrIO(iDevSel, MvID, mode, ref pCombin, ref data);
            return iRetVal;
        }

        //******************************************************************
        //* Hex text to Int
        //* return: int
        //******************************************************************
        public int Movo_HexToInt(string strHex)
        {
            int iRetVal;

            // strHex is not ref, so anything native code writes to the buffer is dropped, and a
            // null strHex leaves the buffer empty.
            StringBuilder sb = new StringBuilder(64);

            sb.Append(strHex);
            // The int that comes back is the converted value itself, and this method has no
            // separate status output.
            iRetVal = wrap_n.Movo_HexToInt(sb);
            return iRetVal;
        }

        //******************************************************************
        //* Set Timeout length
        //* return: MOVO_SUCCESS or MOVO_FAILURE
        //******************************************************************
        public int Movo_SetTimeout(int iDevSel, int iLength)
        {
            int iRetVal;
            // iLength is forwarded as is, so the returned status is the only sign of whether it
            // was accepted.
            iRetVal = wrap_n.Movo_SetTimeout(iDevSel, iLength);
            return iRetVal;
        }

        //*****************************************************************
        //* Get Timeout length
        //* return: MOVO_SUCCESS or MOVO_FAILURE
        //*****************************************************************
        public int Movo_GetTimeout(int iDevSel, ref int piLength)
        {
            int iRetVal;
            // The length comes back through piLength by reference, and the return value is only
            // the status.
            iRetVal = wrap_n.Movo_GetTimeout(iDevSel, ref piLength);
            return iRetVal;
        }
    }
}
