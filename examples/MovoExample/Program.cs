using System;

namespace MovoEtherVB.Elvira
{
    //*******************************************
    //* MovoExample
    //* Prints the library version and each interface's IP and mask
    //*******************************************
    public class Program
    {
        public static void Main()
        {
            MovoAPI movo = new MovoAPI();
            string strVer = "";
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
        }
    }
}
