/*
 * Wraps the native TestEngine.dll. It opens and closes a single connection, keeps the connection's
 * handle and whether its transport carries HQ reports, and declares the native entry points the
 * tests call. The radiotest and bccmd calls each take the handle and return an int status, which
 * the code here and in MainForm counts as success only when it equals 1. The hq calls read reports
 * back into buffers passed by ref.
 */
using System.Runtime.InteropServices;

namespace BlueTest3
{
    public class TestEngine
    {
        /// <summary>
        /// The library is found through the platform's DLL search when the first call is made.
        /// </summary>
        private const string dll = "TestEngine.dll";
        /// <summary>
        /// Passed to openTestEngine by openBcsp; openSpi uses its own entry point.
        /// </summary>
        public const int TRANSPORT_BCSP = 1;

        // The open connection's handle, 0 while closed.
        public uint truetest_handle;
        // Whether the open transport carries HQ reports: the host transport BCSP does, SPI does not.
        public bool carriesHq;

        public bool openSpi(int port)
        {
            // The multi and transport arguments are both 0; a zero handle means the port was
            // refused, and carriesHq is false either way.
            truetest_handle = openTestEngineSpi(port, 0, 0);
            carriesHq = false;
            return truetest_handle != 0;
        }

        public bool openBcsp(string device)
        {
            // BCSP at a data rate of 38400, with a retry timeout of 5000 and a USB timeout of 0;
            // device marshals as an ANSI string, the DllImport default.
            truetest_handle = openTestEngine(TRANSPORT_BCSP, device, 38400, 5000, 0);
            // True only when the open succeeded, so a failed open never claims HQ.
            carriesHq = truetest_handle != 0;
            return truetest_handle != 0;
        }

        public void close()
        {
            // Does nothing when already closed, so WindowTests.Dispose can call it after a test
            // that never connected; carriesHq is left as it is, but getExecuteValidity checks the
            // handle first.
            if (truetest_handle != 0)
            {
                closeTestEngine(truetest_handle);
                truetest_handle = 0;
            }
        }

        public int getChipVersion()
        {
            ushort version = 0;
            int result = bccmdGetChipVersion(truetest_handle, ref version);
            if (result == 1)
            {
                // Printed as four uppercase hex digits after 0x, and only when the call returns 1;
                // the status is returned in either case.
                Test.dialog.report(true, "Chip version: 0x" + version.ToString("X4"));
            }
            return result;
        }

        /// <summary>
        /// Throughout this class a nonzero return is taken as the open handle.
        /// </summary>
        [DllImport(dll)] public static extern uint openTestEngineSpi(int port, int multi, int transport);
        [DllImport(dll)] public static extern uint openTestEngine(int transport, string device, uint dataRate, int retryTimeOut, int usbTimeOut);
        [DllImport(dll)] public static extern int closeTestEngine(uint handle);

        /// <summary>
        /// Radio test commands: each takes the handle first, and each power pair takes the two
        /// bytes that TestParam.getPowerValues splits out, internal before external.
        /// </summary>
        [DllImport(dll)] public static extern int radiotestPause(uint handle);
        [DllImport(dll)] public static extern int radiotestTxstart(uint handle, ushort loFreq, ushort powerInternal, ushort powerExternal, short modulationFreq);
        [DllImport(dll)] public static extern int radiotestTxdata1(uint handle, ushort loFreq, ushort powerInternal, ushort powerExternal);
        [DllImport(dll)] public static extern int radiotestTxdata2(uint handle, ushort countryCode, ushort powerInternal, ushort powerExternal);
        [DllImport(dll)] public static extern int radiotestTxdata3(uint handle, ushort loFreq, ushort powerInternal, ushort powerExternal);
        [DllImport(dll)] public static extern int radiotestTxdata4(uint handle, ushort loFreq, ushort powerInternal, ushort powerExternal);
        [DllImport(dll)] public static extern int radiotestRxstart1(uint handle, ushort loFreq, int highSide, ushort attenuation);
        [DllImport(dll)] public static extern int radiotestRxstart2(uint handle, ushort loFreq, ushort highSide, ushort attenuation, uint sampleSize);
        [DllImport(dll)] public static extern int radiotestRxdata1(uint handle, ushort loFreq, int highSide, ushort attenuation);
        [DllImport(dll)] public static extern int radiotestRxdata2(uint handle, ushort countryCode, int highSide, ushort attenuation);
        [DllImport(dll)] public static extern int radiotestBer1(uint handle, ushort loFreq, int highSide, ushort attenuation, int sampleSize);
        [DllImport(dll)] public static extern int radiotestBer2(uint handle, ushort countryCode, int highSide, ushort attenuation, int sampleSize);
        [DllImport(dll)] public static extern int radiotestBerLoopback(uint handle, ushort loFreq, ushort powerInternal, ushort powerExternal, int sampleSize);
        [DllImport(dll)] public static extern int radiotestLoopback(uint handle, ushort loFreq, ushort powerInternal, ushort powerExternal);
        [DllImport(dll)] public static extern int radiotestCfgFreq(uint handle, ushort txRxInterval, ushort loopbackInterval, ushort reportInterval);
        [DllImport(dll)] public static extern int radiotestCfgPkt(uint handle, ushort packetType, ushort packetSize);
        [DllImport(dll)] public static extern int radiotestCfgBitError(uint handle, uint bitCount, int reset);
        [DllImport(dll)] public static extern int radiotestCfgTxIf(uint handle, short offset);
        [DllImport(dll)] public static extern int radiotestCfgXtalFtrim(uint handle, ushort trim);
        [DllImport(dll)] public static extern int radiotestCfgUapLap(uint handle, ushort uap, uint lap);
        [DllImport(dll)] public static extern int radiotestCfgIqTrim(uint handle, ushort trim);
        [DllImport(dll)] public static extern int radiotestCfgTxTrim(uint handle, ushort trim);
        [DllImport(dll)] public static extern int radiotestCfgLoLvl(uint handle, ushort level);
        [DllImport(dll)] public static extern int radiotestDeepSleep(uint handle);
        [DllImport(dll)] public static extern int radiotestPcmLb(uint handle, ushort pcmMode);
        [DllImport(dll)] public static extern int radiotestPcmExtLb(uint handle, ushort pcmMode);
        [DllImport(dll)] public static extern int radiotestStereoCodecLB(uint handle, ushort sampleRate, ushort route);
        [DllImport(dll)] public static extern int radiotestCtsRtsLb(uint handle);
        [DllImport(dll)] public static extern int radiotestPcmTimingIn(uint handle, ushort pioLine, ushort clkSync);
        [DllImport(dll)] public static extern int radiotestPcmTone(uint handle, ushort freq, ushort amplitude, ushort constant);
        [DllImport(dll)] public static extern int radiotestSettle(uint handle, ushort start, ushort end);
        [DllImport(dll)] public static extern int radiotestRadioStatus(uint handle);
        [DllImport(dll)] public static extern int radiotestRadioStatusArray(uint handle);

        /// <summary>
        /// Chip commands outside the radio tests: the PIO mask and port are 16-bit, as
        /// reportMaskPort prints them, and GetPio and GetChipVersion write their results through
        /// ref.
        /// </summary>
        [DllImport(dll)] public static extern int bccmdEnableDeviceUnderTestMode(uint handle);
        [DllImport(dll)] public static extern int bccmdSetPio(uint handle, ushort mask, ushort port);
        [DllImport(dll)] public static extern int bccmdGetPio(uint handle, ref ushort mask, ref ushort port);
        [DllImport(dll)] public static extern int bccmdProvokeFault(uint handle, ushort fault);
        [DllImport(dll)] public static extern int bccmdGetChipVersion(uint handle, ref ushort version);

        // The hq reads fill the buffer that starts at the element passed by ref; 0 when nothing came before the timeout.
        [DllImport(dll)] public static extern int hqGetRadioStatus(uint handle, ref ushort data, int timeout);
        [DllImport(dll)] public static extern int hqGetRadioStatusArray(uint handle, ref ushort data, int timeout);
        /// <summary>
        /// Unlike the radio status reads, these take the timeout before the buffer; hqGetRssi also
        /// takes a sample count, and hqGetBer fills 32-bit words.
        /// </summary>
        [DllImport(dll)] public static extern int hqGetRssi(uint handle, int timeout, int samples, ref ushort data);
        [DllImport(dll)] public static extern int hqGetRxdata(uint handle, int timeout, ref ushort data);
        [DllImport(dll)] public static extern int hqGetBer(uint handle, int timeout, ref uint data);
    }
}
