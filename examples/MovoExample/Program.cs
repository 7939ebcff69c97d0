/*
 * Connects to the first network interface that has reachable devices and round-trips one 16 bit
 * value through the first device. SearchInterface returns the interface count, which bounds the
 * index passed to GetHostIP, GetHostSN and SetInterface, all on selector 0. Each interface is made
 * current in turn and ConnectAll is tried. The first success lists the devices, writes and reads
 * back, disconnects and returns. Leaving the loop means no interface connected, so the last stored
 * error is printed.
 */
using System;

namespace MovoEtherVB.Elvira
{
    //*******************************************
    //* MovoExample
    //* Prints the library version and each interface's IP and mask,
    //* connects the devices of the first interface that has any,
    //* writes a 16 bit value to the first one and reads it back
    //*******************************************
    public class Program
    {
        public static void Main()
        {
            MovoAPI movo = new MovoAPI();
            string strVer = "", strList = "", strError = "";
            int iNum;

            movo.GetLibVersion(ref strVer);
            Console.WriteLine("Library: " + strVer);

            iNum = movo.SearchInterface(0);
            for (int i = 0; i < iNum; i++)
            {
                string strIP = "", strSN = "";
                int pIP = 0, pSN = 0;

                movo.GetHostIP(0, i, ref strIP, ref pIP);
                movo.GetHostSN(0, i, ref strSN, ref pSN);
                Console.WriteLine("Interface " + i + ": " + strIP + " mask " + strSN);
            }

            for (int i = 0; i < iNum; i++)
            {
                movo.SetInterface(0, i);
                // A failed ConnectAll moves on to the next interface instead of ending the
                // program.
                if (movo.ConnectAll(0, ref strList) != MovoAPI.MOVO_SUCCESS) continue;

                // "MvIP MvID ' ' Version" for each device, independ by ','
                movo.GetConnectedDeviceInfo(0, ref strList);
                foreach (string strDev in strList.Split(','))
                    Console.WriteLine("Device MvIP " + strDev.Substring(0, 3) + " MvID " + (int)strDev[3]);

                MOVO_VAR2 pMVar2 = new MOVO_VAR2();
                short data = 1234;
                // Index 3 of the whole list is the MvID of the first listed device, so both
                // transfers go to that device.
                char MvID = strList[3];

                pMVar2.addr = 0x10;
                pMVar2.cmd = MovoAPI.MOVO_SET16;
                movo.Movo_DataIO_16(0, MvID, ref pMVar2, ref data);
                // Clearing data before the read means a printed 1234 can only have come back from
                // the device.
                data = 0;
                pMVar2.cmd = MovoAPI.MOVO_GET16;
                movo.Movo_DataIO_16(0, MvID, ref pMVar2, ref data);
                Console.WriteLine("Read back from MvID " + (int)MvID + ": " + data);

                movo.DisconnectAll(0);
                return;
            }

            movo.GetErrorText(0, ref strError);
            Console.WriteLine("No device: " + strError);
        }
    }
}
