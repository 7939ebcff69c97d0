using Xunit;

namespace MovoEtherVB.Elvira
{
    //*******************************************
    //* Finds this machine's loopback interface on a selector
    //* return: its index after SearchInterface
    //*******************************************
    public static class Loopback
    {
        public static int Find(MovoAPI movo, int iDevSel)
        {
            int iNum = movo.SearchInterface(iDevSel);
            for (int i = 0; i < iNum; i++)
            {
                string strIP = "";
                int pIP = 0;
                movo.GetHostIP(iDevSel, i, ref strIP, ref pIP);
                if (pIP == 0x7F000001) return i;
            }
            Assert.Fail("no loopback interface");
            // Assert.Fail throws, so this line is only there to satisfy the int return type.
            return -1;
        }
    }
}
