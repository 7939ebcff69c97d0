/*
 * Checks the MovoAPI calls that need no connected device: version text, the interface table, hex
 * parsing, timeouts and stored errors. The tests use separate selectors, so timeouts and errors
 * set by one test do not show up in another. Interface lookups call SearchInterface first, which
 * gives the count and bounds the index used by later calls.
 */
using Xunit;

namespace MovoEtherVB.Elvira
{
    //*******************************************
    //* Jobs of MovoAPI that need no device:
    //* version, interfaces, errors, hex text, timeout
    //*******************************************
    public class HostJobTests
    {
        private readonly MovoAPI movo = new MovoAPI();

        [Fact]
        public void GetLibVersion_names_the_library()
        {
            string strVer = "";
            movo.GetLibVersion(ref strVer);
            Assert.StartsWith("MovoEther stand-in", strVer);
        }

        [Fact]
        public void Interfaces_include_loopback_with_its_mask()
        {
            int iNum = movo.SearchInterface(1);
            Assert.True(iNum > 0);
            // GetInterfaceNum gives the same count that SearchInterface returned for this
            // selector.
            Assert.Equal(iNum, movo.GetInterfaceNum(1));

            int iLoop = Loopback.Find(movo, 1);
            string strIP = "", strSN = "";
            int pIP = 0, pSN = 0;
            Assert.Equal(MovoAPI.MOVO_SUCCESS, movo.GetHostIP(1, iLoop, ref strIP, ref pIP));
            Assert.Equal("127.0.0.1", strIP);
            Assert.Equal(0x7F000001, pIP);
            Assert.Equal(MovoAPI.MOVO_SUCCESS, movo.GetHostSN(1, iLoop, ref strSN, ref pSN));
            Assert.Equal("255.0.0.0", strSN);
            Assert.Equal(unchecked((int)0xFF000000), pSN);
            Assert.Equal(MovoAPI.MOVO_SUCCESS, movo.SetInterface(1, iLoop));
        }

        [Fact]
        public void Movo_HexToInt_reads_hex_text()
        {
            Assert.Equal(0x1A0, movo.Movo_HexToInt("1A0"));
            // A 0x prefix and lower case digits are accepted, and text that is not hex yields 0
            // instead of throwing.
            Assert.Equal(0x1A0, movo.Movo_HexToInt("0x1a0"));
            Assert.Equal(0, movo.Movo_HexToInt("zz"));
        }

        [Fact]
        public void Timeout_is_kept_per_selector()
        {
            int piLength = 0;
            Assert.Equal(MovoAPI.MOVO_SUCCESS, movo.Movo_SetTimeout(2, 250));
            Assert.Equal(MovoAPI.MOVO_SUCCESS, movo.Movo_GetTimeout(2, ref piLength));
            Assert.Equal(250, piLength);
            movo.Movo_GetTimeout(3, ref piLength);
            // Selector 3 never had a timeout set here, so it reports 1000.
            Assert.Equal(1000, piLength);
        }

        [Fact]
        public void A_failure_is_stored_with_its_text()
        {
            string strWarg = "", strConn = "", strList = "";
            int iNum = movo.SearchInterface(3);
            // With interfaces numbered 0 to iNum - 1, the index iNum is one past the end, so it
            // fails with MOVO_NAK_WARG.
            Assert.Equal(MovoAPI.MOVO_FAILURE, movo.SetInterface(3, iNum));
            Assert.Equal(MovoAPI.MOVO_NAK_WARG, movo.GetError(3));
            Assert.Equal(MovoAPI.MOVO_SUCCESS, movo.GetErrorText(3, ref strWarg));
            Assert.NotEqual("", strWarg);

            // no interface is current after SearchInterface
            Assert.Equal(MovoAPI.MOVO_FAILURE, movo.SearchDevice(3, ref strList));
            Assert.Equal(MovoAPI.MOVO_NAK_CONN, movo.GetError(3));
            movo.GetErrorText(3, ref strConn);
            // Each error code has its own text, so the connection error's text differs from the
            // argument error's.
            Assert.NotEqual(strWarg, strConn);
        }

        [Fact]
        public void Bad_arguments_fail_and_change_nothing()
        {
            string strIP = "";
            int pIP = 0, piLength = 0;
            movo.SearchInterface(0);
            Assert.Equal(MovoAPI.MOVO_FAILURE, movo.GetHostIP(0, -1, ref strIP, ref pIP));
            Assert.Equal(MovoAPI.MOVO_NAK_WARG, movo.GetError(0));

            movo.Movo_SetTimeout(0, 500);
            // A zero timeout is refused, and the 500 set before it stays in place.
            Assert.Equal(MovoAPI.MOVO_FAILURE, movo.Movo_SetTimeout(0, 0));
            Assert.Equal(MovoAPI.MOVO_NAK_WARG, movo.GetError(0));
            movo.Movo_GetTimeout(0, ref piLength);
            Assert.Equal(500, piLength);

            // The tests use selectors 0 to 3; selector 4 and -1 are refused.
            Assert.Equal(MovoAPI.MOVO_FAILURE, movo.SearchInterface(4));
            Assert.Equal(MovoAPI.MOVO_FAILURE, movo.Movo_SetTimeout(-1, 100));
        }
    }
}
