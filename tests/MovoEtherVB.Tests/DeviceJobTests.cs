/*
 * Exercises MovoAPI against the devices named in MOVO_DEVICES, reached through the loopback
 * interface on selector 0. The constructor makes loopback current and disconnects everything, so
 * each test connects what it needs through the ConnectAll helper or ConnectGroup. Most tests trace
 * values through device memory or the com and DDA channels. The rest check that a refused call
 * returns MOVO_FAILURE and leaves its code for GetError.
 */
using System;
using Xunit;

namespace MovoEtherVB.Elvira
{
    //*******************************************
    //* Jobs of MovoAPI on the stand-in's devices:
    //* 127.0.0.2 (MvID 1) and 127.0.0.3 (MvID 2), on loopback
    //*******************************************
    public class DeviceJobTests
    {
        private const int Sel = 0;
        /// <summary>
        /// Devices are named by their MvID as a char, so MvIDs 1 and 2 are the characters with
        /// those codes.
        /// </summary>
        private const char Dev1 = (char)1, Dev2 = (char)2;
        private readonly MovoAPI movo = new MovoAPI();

        /// <summary>
        /// xUnit builds a new instance for every test, so this setup runs before each one.
        /// </summary>
        public DeviceJobTests()
        {
            Environment.SetEnvironmentVariable("MOVO_DEVICES", "127.0.0.2,127.0.0.3");
            Assert.Equal(MovoAPI.MOVO_SUCCESS, movo.SetInterface(Sel, Loopback.Find(movo, Sel)));
            // Every test starts with nothing connected, whatever an earlier test left behind.
            movo.DisconnectAll(Sel);
        }

        private void ConnectAll()
        {
            string strList = "";
            Assert.Equal(MovoAPI.MOVO_SUCCESS, movo.ConnectAll(Sel, ref strList));
        }

        [Fact]
        public void Devices_are_found_on_the_current_interface()
        {
            string strList = "";
            Assert.Equal(2, movo.SearchDevice(Sel, ref strList));
            Assert.Equal("002,003", strList);
            Assert.Equal(MovoAPI.MOVO_SUCCESS, movo.GetAllDeviceInfo(Sel, ref strList));
            // Each entry is the three-digit host number, then the MvID character, then further
            // text; entries are separated by commas.
            Assert.Equal("002\u00011 000002,003\u00021 000003", strList);
        }

        [Fact]
        public void Long_lists_end_at_the_last_whole_entry()
        {
            string strList = "";
            // Set after the constructor, these five addresses are still what GetAllDeviceInfo
            // lists here.
            Environment.SetEnvironmentVariable("MOVO_DEVICES", "127.0.0.2,127.0.0.3,127.0.0.4,127.0.0.5,127.0.0.6");
            Assert.Equal(MovoAPI.MOVO_SUCCESS, movo.GetAllDeviceInfo(Sel, ref strList));
            // Five devices give only four entries; the list stops after the entry for 005 with
            // MvID 4, not partway through the next one.
            Assert.Equal(4, strList.Split(',').Length);
            Assert.EndsWith("005\u00041 000005", strList);
        }

        [Fact]
        public void Devices_connect_and_disconnect()
        {
            string strList = "", strIP = "127.0.0.3";
            char pMvID = '\0';

            Assert.Equal(MovoAPI.MOVO_SUCCESS, movo.ConnectAll(Sel, ref strList));
            // ConnectAll returns the connected MvIDs as characters, one after another, with no
            // separator.
            Assert.Equal("\u0001\u0002", strList);
            movo.GetConnectedDeviceInfo(Sel, ref strList);
            // Connected entries are the host number, the MvID character, a space and further text.
            Assert.Equal("002\u0001 1,003\u0002 1", strList);

            // strList is both input and output, so it must be reset to an MvID list after
            // GetConnectedDeviceInfo has overwritten it.
            strList = "\u0001";
            movo.DisconnectGroup(Sel, ref strList);
            movo.GetConnectedDeviceInfo(Sel, ref strList);
            Assert.Equal("003\u0002 1", strList);

            movo.DisconnectAll(Sel);
            strList = "\u0001";
            Assert.Equal(MovoAPI.MOVO_SUCCESS, movo.ConnectGroup(Sel, ref strList));
            Assert.Equal(MovoAPI.MOVO_SUCCESS, movo.AddDevice(Sel, ref pMvID, ref strIP));
            Assert.Equal(Dev2, pMvID);
            movo.GetConnectedDeviceInfo(Sel, ref strList);
            Assert.Equal("002\u0001 1,003\u0002 1", strList);

            movo.DisconnectAll(Sel);
            movo.GetConnectedDeviceInfo(Sel, ref strList);
            // With nothing connected the info list is the empty string.
            Assert.Equal("", strList);
        }

        [Fact]
        public void The_com_device_echoes_text()
        {
            string strSrc = "hello movo", strDest = "";
            char pCommID = '\0';
            ConnectAll();

            // SetComID picks the device whose com channel SendCom and RecvCom use; GetComID
            // reports that choice.
            Assert.Equal(MovoAPI.MOVO_SUCCESS, movo.SetComID(Sel, Dev2));
            Assert.Equal(MovoAPI.MOVO_SUCCESS, movo.GetComID(Sel, ref pCommID));
            Assert.Equal(Dev2, pCommID);
            Assert.Equal(MovoAPI.MOVO_SUCCESS, movo.SendCom(Sel, ref strSrc));
            Assert.Equal(MovoAPI.MOVO_SUCCESS, movo.RecvCom(Sel, ref strDest));
            Assert.Equal("hello movo", strDest);
        }

        [Fact]
        public void Requested_data_waits_until_taken()
        {
            MOVO_VAR pMVar = new MOVO_VAR();
            int i32 = 0x12345678;
            short i16 = 0;
            byte i8 = 0;
            ConnectAll();

            pMVar.cmd = MovoAPI.MOVO_SET32;
            // A SET request writes 0x12345678 at 0x100 on device 1 and leaves a value pending:
            // CheckInit reads 1 until GetValue_32 takes it, then 0.
            Assert.Equal(MovoAPI.MOVO_SUCCESS, movo.DataRequest_32(Sel, Dev1, 0x100, ref pMVar, ref i32));
            Assert.Equal(1, movo.CheckInit(Sel, Dev1));
            i32 = 0;
            Assert.Equal(MovoAPI.MOVO_SUCCESS, movo.GetValue_32(Sel, Dev1, ref i32));
            Assert.Equal(0x12345678, i32);
            Assert.Equal(0, movo.CheckInit(Sel, Dev1));

            pMVar.cmd = MovoAPI.MOVO_GET16;
            // The bytes at 0x100 to 0x103 are 78 56 34 12, so a 16 bit read at 0x102 gives 0x1234
            // and an 8 bit read at 0x100 gives 0x78.
            movo.DataRequest_16(Sel, Dev1, 0x102, ref pMVar, ref i16);
            Assert.Equal(0x1234, i16);
            pMVar.cmd = MovoAPI.MOVO_GET8;
            movo.DataRequest_8(Sel, Dev1, 0x100, ref pMVar, ref i8);
            Assert.Equal(MovoAPI.MOVO_SUCCESS, movo.GetValue_8(Sel, Dev1, ref i8));
            Assert.Equal(0x78, i8);
        }

        [Fact]
        public void DataIO_writes_and_reads_each_device()
        {
            MOVO_VAR2 pMVar2 = new MOVO_VAR2();
            short i16 = 0x0102;
            int i32 = -2;
            byte i8 = 0;
            ConnectAll();

            // Both devices are written at the same address, 0x200, with different values, which
            // shows each device has its own memory.
            pMVar2.addr = 0x200;
            pMVar2.cmd = MovoAPI.MOVO_SET16;
            Assert.Equal(MovoAPI.MOVO_SUCCESS, movo.Movo_DataIO_16(Sel, Dev1, ref pMVar2, ref i16));
            pMVar2.cmd = MovoAPI.MOVO_SET32;
            Assert.Equal(MovoAPI.MOVO_SUCCESS, movo.Movo_DataIO_32(Sel, Dev2, ref pMVar2, ref i32));

            pMVar2.cmd = MovoAPI.MOVO_GET8;
            // Reading one byte at 0x200 on device 1 gives 0x02, the low byte of 0x0102.
            Assert.Equal(MovoAPI.MOVO_SUCCESS, movo.Movo_DataIO_8(Sel, Dev1, ref pMVar2, ref i8));
            Assert.Equal(0x02, i8);
            pMVar2.cmd = MovoAPI.MOVO_GET32;
            movo.Movo_DataIO_32(Sel, Dev2, ref pMVar2, ref i32);
            Assert.Equal(-2, i32);
            pMVar2.cmd = MovoAPI.MOVO_GET16;
            movo.Movo_DataIO_16(Sel, Dev1, ref pMVar2, ref i16);
            Assert.Equal(0x0102, i16);
        }

        [Fact]
        public void ComAddrIO_uses_the_parsed_address()
        {
            COM_BIN pCombin = new COM_BIN();
            string strSrc = "1A0:16";
            short i16 = 0x4321;
            int i32 = 0;
            byte i8 = 0x7F;
            ConnectAll();

            // The text before the colon is a hex address and the number after it is a bit width,
            // stored as bytes in size.
            Assert.Equal(MovoAPI.MOVO_SUCCESS, movo.GetComAddr(Sel, ref strSrc, ref pCombin));
            Assert.Equal(0x1A0, pCombin.addr);
            Assert.Equal(2, pCombin.size);
            // MOVO_HASDATA writes: 0x4321 fills 0x1A0 and 0x1A1 with 21 43, and then 0x7F goes to
            // 0x1A3.
            Assert.Equal(MovoAPI.MOVO_SUCCESS, movo.Movo_ComAddrIO_16(Sel, Dev1, MovoAPI.MOVO_HASDATA, ref pCombin, ref i16));
            strSrc = "1A3:8";
            movo.GetComAddr(Sel, ref strSrc, ref pCombin);
            Assert.Equal(MovoAPI.MOVO_SUCCESS, movo.Movo_ComAddrIO_8(Sel, Dev1, MovoAPI.MOVO_HASDATA, ref pCombin, ref i8));
            strSrc = "1A0:32";
            movo.GetComAddr(Sel, ref strSrc, ref pCombin);
            // MOVO_NODATA reads: 0x1A0 to 0x1A3 hold 21 43 00 7F, which is 0x7F004321; the
            // untouched byte at 0x1A2 reads as zero.
            Assert.Equal(MovoAPI.MOVO_SUCCESS, movo.Movo_ComAddrIO_32(Sel, Dev1, MovoAPI.MOVO_NODATA, ref pCombin, ref i32));
            Assert.Equal(0x7F004321, i32);
        }

        [Fact]
        public void Dda_moves_and_logs_the_position()
        {
            DDA_INFO pInfo = new DDA_INFO();
            DDA_DATA dest = new DDA_DATA();
            DDA_DATA[] src = new DDA_DATA[MovoAPI.MOVO_MAX_DDA];
            DDA_DATA[] log = new DDA_DATA[MovoAPI.MOVO_MAX_DDA];
            ushort pNumber = 0;
            ConnectAll();

            Assert.Equal(MovoAPI.MOVO_SUCCESS, movo.InitDda(Sel, Dev1, 1, 0, 0, ref pInfo));
            Assert.True(pInfo.id > 0);
            src[0].data = 1; src[1].data = 2; src[2].data = 3;
            // The position is a running sum of the samples, so 1, 2 and 3 pass through 1 and 3 and
            // end at 6.
            Assert.Equal(MovoAPI.MOVO_SUCCESS, movo.SetDda(Sel, Dev1, 3, ref src[0], ref dest, ref pInfo));
            Assert.Equal(6, dest.data);
            Assert.Equal(MovoAPI.MOVO_SUCCESS, movo.GetLog(Sel, Dev1, 2, ref pNumber, ref log[0]));
            Assert.Equal(2, pNumber);
            Assert.Equal(new[] { 1, 3 }, new[] { log[0].data, log[1].data });
            // After the first read, GetLog finds nothing left, even when asked for up to ten
            // entries.
            movo.GetLog(Sel, Dev1, 10, ref pNumber, ref log[0]);
            Assert.Equal(0, pNumber);

            // the log holds at most MOVO_MAX_LOG positions
            movo.SetDda(Sel, Dev1, MovoAPI.MOVO_MAX_DDA, ref src[0], ref dest, ref pInfo);
            movo.GetLog(Sel, Dev1, MovoAPI.MOVO_MAX_DDA, ref pNumber, ref log[0]);
            Assert.Equal(MovoAPI.MOVO_MAX_LOG, pNumber);
            Assert.Equal(12, log[MovoAPI.MOVO_MAX_LOG - 1].data);
        }

        /// <summary>
        /// Checks both the return value and the code that the failing call left for GetError on the
        /// same selector.
        /// </summary>
        private void AssertFails(int iRetVal, int iError)
        {
            Assert.Equal(MovoAPI.MOVO_FAILURE, iRetVal);
            Assert.Equal(iError, movo.GetError(Sel));
        }

        [Fact]
        public void Io_fails_on_a_wrong_device_address_or_command()
        {
            MOVO_VAR2 pMVar2 = new MOVO_VAR2();
            COM_BIN pCombin = new COM_BIN();
            string strSrc = "FFF:16";
            int i32 = 0;
            byte i8 = 0;
            string strList = "\u0001";
            // Only device 1 is connected here, so every call aimed at device 2 is refused.
            Assert.Equal(MovoAPI.MOVO_SUCCESS, movo.ConnectGroup(Sel, ref strList));

            pMVar2.cmd = MovoAPI.MOVO_GET8;
            AssertFails(movo.Movo_DataIO_8(Sel, Dev2, ref pMVar2, ref i8), MovoAPI.MOVO_NAK_WID);
            AssertFails(movo.SetComID(Sel, Dev2), MovoAPI.MOVO_NAK_WID);
            pMVar2.cmd = MovoAPI.MOVO_GET32;
            pMVar2.addr = 4093;
            // A 32 bit read at 4093 is refused for its address, while 0x200 was accepted in the
            // earlier tests.
            AssertFails(movo.Movo_DataIO_32(Sel, Dev1, ref pMVar2, ref i32), MovoAPI.MOVO_NAK_WADRS);
            pMVar2.cmd = MovoAPI.MOVO_RET8;
            // MOVO_RET8 is refused as an undefined command by Movo_DataIO_8.
            AssertFails(movo.Movo_DataIO_8(Sel, Dev1, ref pMVar2, ref i8), MovoAPI.MOVO_NAK_UNDEF);

            // "FFF:16" parses without error; only the transfer at 0xFFF is refused.
            Assert.Equal(MovoAPI.MOVO_SUCCESS, movo.GetComAddr(Sel, ref strSrc, ref pCombin));
            AssertFails(movo.Movo_ComAddrIO_8(Sel, Dev1, MovoAPI.MOVO_NODATA, ref pCombin, ref i8), MovoAPI.MOVO_NAK_WADRS);
            strSrc = "1A0:12";
            // A width of 12 bits is not 8, 16 or 32, so the parse itself fails.
            AssertFails(movo.GetComAddr(Sel, ref strSrc, ref pCombin), MovoAPI.MOVO_NAK_WARG);
        }

        [Fact]
        public void Empty_or_full_slots_fail()
        {
            string strSrc = "one", strDest = "";
            short i16 = 0;
            ConnectAll();

            movo.SetComID(Sel, Dev1);
            movo.SendCom(Sel, ref strSrc);
            // The com channel holds one message: a second send before a receive fails with
            // MOVO_NAK_FULL.
            AssertFails(movo.SendCom(Sel, ref strSrc), MovoAPI.MOVO_NAK_FULL);
            movo.RecvCom(Sel, ref strDest);
            AssertFails(movo.RecvCom(Sel, ref strDest), MovoAPI.MOVO_NAK_NODATA);
            // Device 2 has no pending request, so there is no value for GetValue_16 to take.
            AssertFails(movo.GetValue_16(Sel, Dev2, ref i16), MovoAPI.MOVO_NAK_NODATA);
        }

        [Fact]
        public void Dda_and_added_devices_are_checked()
        {
            DDA_INFO pInfo = new DDA_INFO();
            DDA_DATA src = new DDA_DATA(), dest = new DDA_DATA();
            string strIP = "127.0.0.9";
            char pMvID = '\0';
            ConnectAll();

            movo.InitDda(Sel, Dev1, 1, 0, 0, ref pInfo);
            // Any id other than the one InitDda returned makes SetDda fail with MOVO_NAK_WID.
            pInfo.id++;
            AssertFails(movo.SetDda(Sel, Dev1, 1, ref src, ref dest, ref pInfo), MovoAPI.MOVO_NAK_WID);
            AssertFails(movo.AddDevice(Sel, ref pMvID, ref strIP), MovoAPI.MOVO_NAK_NODEV);
            strIP = "127.0.0";
            AssertFails(movo.AddDevice(Sel, ref pMvID, ref strIP), MovoAPI.MOVO_NAK_WARG);
        }
    }
}
