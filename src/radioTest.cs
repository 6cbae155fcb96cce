/*
 * Defines the radio test commands a user can pick and send to a device through TestEngine, with
 * one class per command. Each constructor sets Name, Id, no_params and up to three TestParam
 * defaults. performTest converts those values to the widths the engine call takes and returns its
 * status, and describeCommand in radioTest renders the same Id and values as a hex summary.
 * Classes derived from ctsRadioTest also override performCtsTest, which reads results back through
 * an hq call into buffers the object owns and reports them to dialog. Family bases such as
 * rxStartTest, rxDataTest and BERTest hold the shared parameters, and their subclasses fill the
 * rest after the base constructor has run.
 */
using System;
using Microsoft.VisualBasic;

namespace BlueTest3
{
    /// <summary>
    /// Base for every command here that goes through the BCCMDVARID_RADIOTEST varid. Subclasses
    /// differ only in Id, parameters and the engine call they make.
    /// </summary>
    public class radioTest : Test
    {
        public radioTest() : base()
        {
        }

        /// <summary>
        /// All subclasses share this varid. They are told apart by Id, which describeCommand sends
        /// as the first word.
        /// </summary>
        public override int getVarID()
        {
            return BCCMDVARID_RADIOTEST;
        }

        /// <summary>
        /// Builds a four-word summary: Id first, then Parameters[0] to [2]. Slots at or beyond
        /// no_params are filled with zero and their Parameters entries are never read, so a test
        /// with fewer parameters may leave those entries unset. Example: pcmLBTest (Id 11, one
        /// parameter of value 1) gives the words 000B, 0001, 0000, 0000. The method always returns
        /// true.
        /// </summary>
        public override bool describeCommand(ref string reportString)
        {
            int[] parameter = new int[4];

            parameter[0] = Id;
            // Caps the summary at three parameter slots, which matches the largest no_params set
            // by any class shown.
            for (int i = 0; i <= 2; i++)
            {
                if (i < no_params)
                {
                    parameter[i + 1] = Parameters[i].Value;
                }
                else
                {
                    parameter[i + 1] = 0;
                }
            }

            // The varid and the four words are each written as four-digit hex through
            // Strings.Format. The text goes back through the ref argument, not through the return
            // value.
            reportString = string.Format("Sent Command Varid {0}, parameters: {1}, {2}, {3}, {4}.", Strings.Format(getVarID(), "X4"), Strings.Format(parameter[0], "X4"), Strings.Format(parameter[1], "X4"), Strings.Format(parameter[2], "X4"), Strings.Format(parameter[3], "X4"));

            return true;
        }
    }

    /// <summary>
    /// Base for tests that send a start command in performTest and read results back later in
    /// performCtsTest. It owns the receive buffers those reads fill, so the buffers live as long as
    /// the test object.
    /// </summary>
    public class ctsRadioTest : radioTest
    {
        /// <summary>
        /// Element count the buffers are sized from. Each array gets one extra slot, so 64 yields
        /// 65 elements.
        /// </summary>
        protected int dataArraySize;
        /// <summary>
        /// Filled by hqGetBer through a ref to its first element. BERTest reads the first nine
        /// entries.
        /// </summary>
        protected uint[] dataArrayUI;
        /// <summary>
        /// Filled in the same way by hqGetRssi and hqGetRxdata. RXSTART2 reports one entry and
        /// rxDataTest reports five.
        /// </summary>
        protected ushort[] dataArrayUS;

        public ctsRadioTest()
        {
            dataArraySize = 64;
            dataArrayUI = new uint[dataArraySize + 1];
            dataArrayUS = new ushort[dataArraySize + 1];
        }

        /// <summary>
        /// Returns 500 for every derived class, since no subclass shown overrides it.
        /// </summary>
        public override int getCtsTestPeriod()
        {
            return 500;
        }
    }

    public class pauseTest : radioTest
    {
        /// <summary>
        /// Id 0 with no parameters, so describeCommand for this test reports four zero words.
        /// </summary>
        public pauseTest() : base()
        {
            Name = "PAUSE";
            Id = 0;
            no_params = 0;
            enabled = true;
        }

        public override string getReport()
        {
            // The {0} placeholder is left in the returned template for the caller to fill. Every
            // getReport override in these classes follows the same pattern.
            return "Radio Test PAUSE {0}";
        }

        public override int performTest()
        {
            // Returns the engine status unchanged and reports nothing itself.
            return TestEngine.radiotestPause(engine.truetest_handle);
        }
    }

    public class radioStatusTest : radioTest
    {
        public radioStatusTest() : base()
        {
            Name = "RADIO STATUS";
            Id = 34;
            no_params = 0;
            enabled = true;
            // Set here, as on every class shown whose code calls an hq function.
            needsHq = true;
        }

        public override string getReport()
        {
            return "Radio Test RADIO STATUS {0}";
        }

        public override int performTest()
        {
            // Eight words receive the status. Only data[0] through data[6] are reported, and
            // data[7] is never read.
            ushort[] data = new ushort[8];

            // Works in two steps: it sends the radio status command, then fetches the reply only
            // if sending returned 1.
            var result = TestEngine.radiotestRadioStatus(engine.truetest_handle);
            if (result == 1)
            {
                // data[0] is passed by ref, and the lines below read data[0] to data[6], so this
                // call has to fill consecutive words from there. RADIOTEST_TIMEOUT bounds the
                // wait.
                result = TestEngine.hqGetRadioStatus(engine.truetest_handle, ref data[0], RADIOTEST_TIMEOUT);
            }

            // Nothing is reported on failure. The caller gets whichever status failed, either from
            // the send or from the fetch.
            if (result == 1)
            {
                dialog.report(true, "Radio Status Report:");
                dialog.report(true, string.Format("    Internal transmission level: {0}.", data[0]));
                dialog.report(true, string.Format("    External transmission level: {0}.", data[1]));
                dialog.report(true, string.Format("    Internal receiver gain: {0}.", data[2]));
                dialog.report(true, string.Format("    Internal receiver attenuation: {0}.", data[3]));
                dialog.report(true, string.Format("    Local oscillator level: {0}.", data[4]));
                // IQ trim is the only value shown in hex, with a literal 0x prefix and no padding.
                // The other values are shown as decimal.
                dialog.report(true, "    IQ trim: 0x" + Strings.Format(data[5], "X"));
                dialog.report(true, string.Format("    Signal/image ratio for IQ trim: {0}.", data[6]));
            }

            return result;
        }
    }

    /// <summary>
    /// Placeholder entry with a dashed name and Id 52. It derives from Test directly, so it gets
    /// none of radioTest's varid or describeCommand overrides.
    /// </summary>
    public class noTest : Test
    {
        public noTest() : base()
        {
            Name = "------------";
            Id = 52;
            no_params = 0;
            enabled = true;
        }

        public override string getReport()
        {
            // Empty report text, because the entry never runs.
            return "";
        }

        public override bool getExecuteValidity()
        {
            // Always false, which marks this entry as not runnable. The class defines no
            // performTest of its own.
            return false;
        }
    }

    public class txStartTest : radioTest
    {
        public txStartTest() : base()
        {
            Name = "TXSTART";
            Id = 1;
            no_params = 3;

            Parameters[0] = new TestParam();
            Parameters[0].Name = "LO Freq. (MHz)";
            Parameters[0].Value = 2441;
            Parameters[0].Type = eDataType.u;

            Parameters[1] = new TestParam();
            Parameters[1].Name = "Power (Ext,Int)";
            // Type p marks a value that performTest later splits into internal and external power
            // words with getPowerValues.
            Parameters[1].Value = 65330;
            Parameters[1].Type = eDataType.p;

            Parameters[2] = new TestParam();
            Parameters[2].Name = "Modulat'n Freq.";
            Parameters[2].Value = 0;
            Parameters[2].Type = eDataType.u;

            enabled = true;
        }

        public override string getReport()
        {
            return "Radio Test TXSTART {0}";
        }

        /// <summary>
        /// Splits the power parameter into its two words, then passes the frequency and the
        /// modulation frequency. Convert.ToUInt16 throws OverflowException outside 0 to 65535, and
        /// Convert.ToInt16 throws outside -32768 to 32767, so an out-of-range entry fails here
        /// before anything is sent.
        /// </summary>
        public override int performTest()
        {
            ushort powerInternal = 0;
            ushort powerExternal = 0;

            Parameters[1].getPowerValues(ref powerInternal, ref powerExternal);

            // The engine takes internal power before external, which is the reverse of the order
            // in the parameter's label.
            return TestEngine.radiotestTxstart(engine.truetest_handle, Convert.ToUInt16(Parameters[0].Value), powerInternal, powerExternal, Convert.ToInt16(Parameters[2].Value));
        }
    }

    /// <summary>
    /// Works like TXSTART without the modulation parameter. The power word is split the same way.
    /// </summary>
    public class txData1Test : radioTest
    {
        public txData1Test() : base()
        {
            Name = "TXDATA1";
            Id = 4;
            no_params = 2;

            Parameters[0] = new TestParam();
            Parameters[0].Name = "LO Freq. (MHz)";
            Parameters[0].Value = 2441;
            Parameters[0].Type = eDataType.u;

            Parameters[1] = new TestParam();
            Parameters[1].Name = "Power (Ext,Int)";
            Parameters[1].Value = 65330;
            Parameters[1].Type = eDataType.p;

            enabled = true;
        }

        public override string getReport()
        {
            return "Radio Test TXDATA1 {0}";
        }

        public override int performTest()
        {
            ushort powerInternal = 0;
            ushort powerExternal = 0;

            Parameters[1].getPowerValues(ref powerInternal, ref powerExternal);

            return TestEngine.radiotestTxdata1(engine.truetest_handle, Convert.ToUInt16(Parameters[0].Value), powerInternal, powerExternal);
        }
    }

    /// <summary>
    /// Same as TXDATA1, except that Parameters[0] is a Country Code rather than an LO frequency,
    /// passed through the same UInt16 conversion.
    /// </summary>
    public class txData2Test : radioTest
    {
        public txData2Test() : base()
        {
            Name = "TXDATA2";
            Id = 5;
            no_params = 2;

            Parameters[0] = new TestParam();
            Parameters[0].Name = "Country Code";
            Parameters[0].Value = 0;
            Parameters[0].Type = eDataType.u;

            Parameters[1] = new TestParam();
            Parameters[1].Name = "Power (Ext,Int)";
            Parameters[1].Value = 65330;
            Parameters[1].Type = eDataType.p;

            enabled = true;
        }

        public override string getReport()
        {
            return "Radio Test TXDATA2 {0}";
        }

        public override int performTest()
        {
            ushort powerInternal = 0;
            ushort powerExternal = 0;

            Parameters[1].getPowerValues(ref powerInternal, ref powerExternal);

            return TestEngine.radiotestTxdata2(engine.truetest_handle, Convert.ToUInt16(Parameters[0].Value), powerInternal, powerExternal);
        }
    }

    /// <summary>
    /// Same parameter set and power handling as TXDATA1, sent through radiotestTxdata3.
    /// </summary>
    public class txData3Test : radioTest
    {
        public txData3Test() : base()
        {
            Name = "TXDATA3";
            Id = 6;
            no_params = 2;

            Parameters[0] = new TestParam();
            Parameters[0].Name = "LO Freq. (MHz)";
            Parameters[0].Value = 2441;
            Parameters[0].Type = eDataType.u;

            Parameters[1] = new TestParam();
            Parameters[1].Name = "Power (Ext,Int)";
            Parameters[1].Value = 65330;
            Parameters[1].Type = eDataType.p;

            enabled = true;
        }

        public override string getReport()
        {
            return "Radio Test TXDATA3 {0}";
        }

        public override int performTest()
        {
            ushort powerInternal = 0;
            ushort powerExternal = 0;

            Parameters[1].getPowerValues(ref powerInternal, ref powerExternal);

            return TestEngine.radiotestTxdata3(engine.truetest_handle, Convert.ToUInt16(Parameters[0].Value), powerInternal, powerExternal);
        }
    }

    /// <summary>
    /// Same parameter set and power handling as TXDATA1, sent through radiotestTxdata4.
    /// </summary>
    public class txData4Test : radioTest
    {
        public txData4Test() : base()
        {
            Name = "TXDATA4";
            Id = 7;
            no_params = 2;

            Parameters[0] = new TestParam();
            Parameters[0].Name = "LO Freq. (MHz)";
            Parameters[0].Value = 2441;
            Parameters[0].Type = eDataType.u;

            Parameters[1] = new TestParam();
            Parameters[1].Name = "Power (Ext,Int)";
            Parameters[1].Value = 65330;
            Parameters[1].Type = eDataType.p;

            enabled = true;
        }

        public override string getReport()
        {
            return "Radio Test TXDATA4 {0}";
        }

        public override int performTest()
        {
            ushort powerInternal = 0;
            ushort powerExternal = 0;

            Parameters[1].getPowerValues(ref powerInternal, ref powerExternal);

            return TestEngine.radiotestTxdata4(engine.truetest_handle, Convert.ToUInt16(Parameters[0].Value), powerInternal, powerExternal);
        }
    }

    /// <summary>
    /// Holds the three receive parameters shared by RXSTART1 and RXSTART2 but sets no Name or Id.
    /// Those come from the subclass constructors, which run after this one.
    /// </summary>
    public class rxStartTest : ctsRadioTest
    {
        public rxStartTest() : base()
        {
            no_params = 3;

            Parameters[0] = new TestParam();
            Parameters[0].Name = "LO Freq. (MHz)";
            Parameters[0].Value = 2441;
            Parameters[0].Type = eDataType.u;

            Parameters[1] = new TestParam();
            Parameters[1].Name = "hi-side";
            Parameters[1].Value = 0;
            // Type b marks a flag parameter. The two subclasses pass it to the engine in different
            // ways.
            Parameters[1].Type = eDataType.b;

            Parameters[2] = new TestParam();
            Parameters[2].Name = "RX Attenuation";
            Parameters[2].Value = 0;
            Parameters[2].Type = eDataType.u;

            enabled = true;
        }
    }

    public class rxStart1Test : rxStartTest
    {
        public rxStart1Test() : base()
        {
            Name = "RXSTART1";
            Id = 2;

            enabled = true;
        }

        public override string getReport()
        {
            return "Radio Test RXSTART1 {0}";
        }

        public override int performTest()
        {
            // hi-side goes to the engine as Parameters[1].Value without conversion, while the
            // frequency and the attenuation go through Convert.ToUInt16.
            return TestEngine.radiotestRxstart1(engine.truetest_handle, Convert.ToUInt16(Parameters[0].Value), Parameters[1].Value, Convert.ToUInt16(Parameters[2].Value));
        }
    }

    public class rxStart2Test : rxStartTest
    {
        public rxStart2Test() : base()
        {
            Name = "RXSTART2";
            Id = 3;

            // RXSTART2 reads RSSI back through hqGetRssi, which is why only this subclass sets
            // needsHq.
            needsHq = true;
        }

        public override string getReport()
        {
            return "Radio Test RXSTART2 {0}";
        }

        public override int performTest()
        {
            // Unlike RXSTART1, hi-side is converted to UInt16 here, and a fixed fourth argument of
            // 32 is appended.
            return TestEngine.radiotestRxstart2(engine.truetest_handle, Convert.ToUInt16(Parameters[0].Value), Convert.ToUInt16(Parameters[1].Value), Convert.ToUInt16(Parameters[2].Value), 32u);
        }

        /// <summary>
        /// Reads one RSSI value into dataArrayUS[0] and reports it only when the read returns 1.
        /// The status is returned either way.
        /// </summary>
        public override int performCtsTest()
        {
            int result = TestEngine.hqGetRssi(engine.truetest_handle, RADIOTEST_TIMEOUT, 1, ref dataArrayUS[0]);
            if (result == 1)
            {
                dialog.report(true, string.Format("RSSI: {0}.", dataArrayUS[0]));
            }

            return result;
        }
    }

    /// <summary>
    /// Receive-data base that creates only Parameters[1] and [2]. Each subclass creates
    /// Parameters[0] in its own constructor, after this one has run, so describeCommand and
    /// performTest find all three.
    /// </summary>
    public class rxDataTest : ctsRadioTest
    {
        public rxDataTest() : base()
        {
            no_params = 3;

            Parameters[1] = new TestParam();
            Parameters[1].Name = "hi-side";
            Parameters[1].Value = 0;
            Parameters[1].Type = eDataType.b;

            Parameters[2] = new TestParam();
            Parameters[2].Name = "RX Attenuation";
            Parameters[2].Value = 0;
            Parameters[2].Type = eDataType.u;

            enabled = true;

            needsHq = true;
        }

        /// <summary>
        /// Reads packet statistics into dataArrayUS and, on a status of 1, reports the first five
        /// words as NP, NGP, NCP and two RSSI values.
        /// </summary>
        public override int performCtsTest()
        {
            int result = TestEngine.hqGetRxdata(engine.truetest_handle, RADIOTEST_TIMEOUT, ref dataArrayUS[0]);
            if (result == 1)
            {
                dialog.report(true, string.Format("RXPKTSTATS: NP: {0}, NGP: {1}, NCP: {2}, RSSI: {3},{4}.", dataArrayUS[0], dataArrayUS[1], dataArrayUS[2], dataArrayUS[3], dataArrayUS[4]));
            }
            return result;
        }
    }

    /// <summary>
    /// Receive-data test whose first parameter is the LO frequency. It keeps the hi-side and
    /// attenuation defaults from rxDataTest.
    /// </summary>
    public class rxData1Test : rxDataTest
    {
        public rxData1Test() : base()
        {
            Name = "RXDATA1";
            Id = 8;

            Parameters[0] = new TestParam();
            Parameters[0].Name = "LO Freq. (MHz)";
            Parameters[0].Value = 2441;
            Parameters[0].Type = eDataType.u;
        }

        public override string getReport()
        {
            return "Radio Test RXDATA1 {0}";
        }

        public override int performTest()
        {
            // As with RXSTART1, hi-side is passed as its raw Value, and the other two parameters
            // are converted to UInt16.
            return TestEngine.radiotestRxdata1(engine.truetest_handle, Convert.ToUInt16(Parameters[0].Value), Parameters[1].Value, Convert.ToUInt16(Parameters[2].Value));
        }
    }

    /// <summary>
    /// Same as RXDATA1 except that Parameters[0] is a Country Code.
    /// </summary>
    public class rxData2Test : rxDataTest
    {
        public rxData2Test() : base()
        {
            Name = "RXDATA2";
            Id = 9;

            Parameters[0] = new TestParam();
            Parameters[0].Name = "Country Code";
            Parameters[0].Value = 0;
            Parameters[0].Type = eDataType.u;
        }

        public override string getReport()
        {
            return "Radio Test RXDATA2 {0}";
        }

        public override int performTest()
        {
            return TestEngine.radiotestRxdata2(engine.truetest_handle, Convert.ToUInt16(Parameters[0].Value), Parameters[1].Value, Convert.ToUInt16(Parameters[2].Value));
        }
    }

    /// <summary>
    /// Bit-error base that, like rxDataTest, leaves Parameters[0] for its subclasses. Its
    /// performCtsTest is shared by BIT ERR1, BIT ERR2 and BER LOOP BACK.
    /// </summary>
    public class BERTest : ctsRadioTest
    {
        public BERTest() : base()
        {
            no_params = 3;

            Parameters[1] = new TestParam();
            Parameters[1].Name = "hi-side";
            Parameters[1].Value = 0;
            Parameters[1].Type = eDataType.b;

            Parameters[2] = new TestParam();
            Parameters[2].Name = "RX Attenuation";
            Parameters[2].Value = 0;
            Parameters[2].Type = eDataType.u;

            enabled = true;

            needsHq = true;
        }

        /// <summary>
        /// Reads nine 32-bit counters into dataArrayUI, which is why this buffer is uint. Each
        /// counter is printed in decimal, followed by a separator line, and only when the read
        /// returns 1.
        /// </summary>
        public override int performCtsTest()
        {
            var result = TestEngine.hqGetBer(engine.truetest_handle, RADIOTEST_TIMEOUT, ref dataArrayUI[0]);
            if (result == 1)
            {
                // The padding spaces in these labels are part of the text written to dialog.
                // Changing them changes how the columns line up.
                dialog.report(true, "Bits received                    " + Strings.Format(dataArrayUI[0], "D"));
                dialog.report(true, "Bits in error                       " + Strings.Format(dataArrayUI[1], "D"));
                dialog.report(true, "Access code bit errors     " + Strings.Format(dataArrayUI[2], "D"));
                dialog.report(true, "Packets received             " + Strings.Format(dataArrayUI[3], "D"));
                dialog.report(true, "Packets expected            " + Strings.Format(dataArrayUI[4], "D"));
                dialog.report(true, "Packets w/ header error  " + Strings.Format(dataArrayUI[5], "D"));
                dialog.report(true, "Packets w/ CRC error      " + Strings.Format(dataArrayUI[6], "D"));
                dialog.report(true, "Packets w/ uncorr errors " + Strings.Format(dataArrayUI[7], "D"));
                dialog.report(true, "Sync timeouts                  " + Strings.Format(dataArrayUI[8], "D"));
                dialog.report(true, "==================================");
            }
            return result;
        }
    }

    public class BER1Test : BERTest
    {
        public BER1Test() : base()
        {
            Name = "BIT ERR1";
            Id = 19;

            Parameters[0] = new TestParam();
            Parameters[0].Name = "LO Freq. (MHz)";
            Parameters[0].Value = 2441;
            Parameters[0].Type = eDataType.u;
        }

        public override string getReport()
        {
            return "Radio Test BIT ERR1 {0}";
        }

        public override int performTest()
        {
            // The final 10000 is a fixed argument that is not among the Parameters. BIT ERR2 and
            // BER LOOP BACK pass the same value.
            return TestEngine.radiotestBer1(engine.truetest_handle, Convert.ToUInt16(Parameters[0].Value), Parameters[1].Value, Convert.ToUInt16(Parameters[2].Value), 10000);
        }
    }

    public class BER2Test : BERTest
    {
        public BER2Test() : base()
        {
            Name = "BIT ERR2";
            Id = 20;

            Parameters[0] = new TestParam();
            Parameters[0].Name = "Country Code";
            Parameters[0].Value = 0;
            Parameters[0].Type = eDataType.u;
        }

        public override string getReport()
        {
            return "Radio Test BIT ERR2 {0}";
        }

        public override int performTest()
        {
            // Same call shape as BIT ERR1, with a Country Code in place of the frequency.
            return TestEngine.radiotestBer2(engine.truetest_handle, Convert.ToUInt16(Parameters[0].Value), Parameters[1].Value, Convert.ToUInt16(Parameters[2].Value), 10000);
        }
    }

    /// <summary>
    /// Reuses BERTest's readback but replaces the receive parameters with a transmit set.
    /// </summary>
    public class BERLoopBackTest : BERTest
    {
        public BERLoopBackTest() : base()
        {
            Name = "BER LOOP BACK";
            Id = 26;

            // Lowering no_params to 2 hides the RX Attenuation parameter that BERTest created. It
            // stays in Parameters[2], but describeCommand sends zero in that slot and performTest
            // never reads it.
            no_params = 2;

            Parameters[0] = new TestParam();
            Parameters[0].Name = "LO Freq. (MHz)";
            Parameters[0].Value = 2441;
            Parameters[0].Type = eDataType.u;

            // Replaces BERTest's hi-side flag in the same slot with a power parameter.
            Parameters[1] = new TestParam();
            Parameters[1].Name = "Power (Ext,Int)";
            Parameters[1].Value = 65330;
            Parameters[1].Type = eDataType.p;

            enabled = true;
        }

        public override string getReport()
        {
            return "Radio Test BER LOOP BACK {0}";
        }

        public override int performTest()
        {
            ushort powerInternal = 0;
            ushort powerExternal = 0;

            Parameters[1].getPowerValues(ref powerInternal, ref powerExternal);

            // The power words are split as in the transmit tests, and the same fixed 10000 as BIT
            // ERR1 is appended.
            return TestEngine.radiotestBerLoopback(engine.truetest_handle, Convert.ToUInt16(Parameters[0].Value), powerInternal, powerExternal, 10000);
        }
    }

    /// <summary>
    /// Transmit-style parameters, the same as TXDATA1, but with no readback, because this class
    /// derives from radioTest rather than ctsRadioTest.
    /// </summary>
    public class loopBackTest : radioTest
    {
        public loopBackTest() : base()
        {
            Name = "LOOP BACK";
            Id = 21;

            no_params = 2;

            Parameters[0] = new TestParam();
            Parameters[0].Name = "LO Freq. (MHz)";
            Parameters[0].Value = 2441;
            Parameters[0].Type = eDataType.u;

            Parameters[1] = new TestParam();
            Parameters[1].Name = "Power (Ext,Int)";
            Parameters[1].Value = 65330;
            Parameters[1].Type = eDataType.p;

            enabled = true;
        }

        public override string getReport()
        {
            return "Radio Test LOOP BACK {0}";
        }

        public override int performTest()
        {
            ushort powerInternal = 0;
            ushort powerExternal = 0;

            Parameters[1].getPowerValues(ref powerInternal, ref powerExternal);

            return TestEngine.radiotestLoopback(engine.truetest_handle, Convert.ToUInt16(Parameters[0].Value), powerInternal, powerExternal);
        }
    }

    /// <summary>
    /// Three timing values, with units given in their labels, each converted to UInt16 before the
    /// call.
    /// </summary>
    public class cfgFreqTest : radioTest
    {
        public cfgFreqTest() : base()
        {
            Name = "CFG FREQ";
            Id = 22;

            no_params = 3;

            Parameters[0] = new TestParam();
            Parameters[0].Name = "TX/RX Int (us)";
            Parameters[0].Value = 1250;
            Parameters[0].Type = eDataType.u;

            Parameters[1] = new TestParam();
            Parameters[1].Name = "Loopback (us)";
            Parameters[1].Value = 1875;
            Parameters[1].Type = eDataType.u;

            Parameters[2] = new TestParam();
            Parameters[2].Name = "Report Int (s)";
            Parameters[2].Value = 1;
            Parameters[2].Type = eDataType.u;

            enabled = true;
        }

        public override string getReport()
        {
            return "Radio Test CFG FREQ {0}";
        }

        public override int performTest()
        {
            return TestEngine.radiotestCfgFreq(engine.truetest_handle, Convert.ToUInt16(Parameters[0].Value), Convert.ToUInt16(Parameters[1].Value), Convert.ToUInt16(Parameters[2].Value));
        }
    }

    /// <summary>
    /// Packet type and packet size, each sent as a UInt16.
    /// </summary>
    public class cfgPktTest : radioTest
    {
        public cfgPktTest() : base()
        {
            Name = "CFG PKT";
            Id = 23;

            no_params = 2;

            Parameters[0] = new TestParam();
            Parameters[0].Name = "Packet Type";
            Parameters[0].Value = 4;
            Parameters[0].Type = eDataType.u;

            Parameters[1] = new TestParam();
            Parameters[1].Name = "Packet Size";
            Parameters[1].Value = 27;
            Parameters[1].Type = eDataType.u;

            enabled = true;
        }

        public override string getReport()
        {
            return "Radio Test CFG PKT {0}";
        }

        public override int performTest()
        {
            return TestEngine.radiotestCfgPkt(engine.truetest_handle, Convert.ToUInt16(Parameters[0].Value), Convert.ToUInt16(Parameters[1].Value));
        }
    }

    public class cfgBERTest : radioTest
    {
        public cfgBERTest() : base()
        {
            Name = "CFG BIT ERR";
            Id = 24;

            no_params = 3;

            Parameters[0] = new TestParam();
            // This parameter and the next together form one 32-bit count. The defaults 24 and
            // 27136 make 24 × 65536 + 27136 = 1600000.
            Parameters[0].Name = "upper word of unit32";
            Parameters[0].Value = 24;
            Parameters[0].Type = eDataType.u;

            Parameters[1] = new TestParam();
            Parameters[1].Name = "lower word of uint32";
            Parameters[1].Value = 27136;
            Parameters[1].Type = eDataType.u;

            Parameters[2] = new TestParam();
            Parameters[2].Name = "bool reset";
            Parameters[2].Value = 0;
            Parameters[2].Type = eDataType.b;

            enabled = true;
        }

        public override string getReport()
        {
            return "Radio Test CFG BIT ERR {0}";
        }

        public override int performTest()
        {
            // Shifts the upper word left 16 bits and ORs in the lower word. The split is only
            // exact when each word lies within 0 to 65535, and Convert.ToUInt32 throws
            // OverflowException on a negative value.
            uint bitCount = (Convert.ToUInt32(Parameters[0].Value) << 16) | Convert.ToUInt32(Parameters[1].Value);
            // The reset flag goes through as its raw Value. describeCommand still shows the two
            // halves as separate words.
            return TestEngine.radiotestCfgBitError(engine.truetest_handle, bitCount, Parameters[2].Value);
        }
    }

    public class configTxIfTest : radioTest
    {
        public configTxIfTest() : base()
        {
            Name = "CONFIG TX IF";
            Id = 27;

            no_params = 1;

            Parameters[0] = new TestParam();
            Parameters[0].Name = "IF Offset";
            Parameters[0].Value = 0;
            // Type s marks a signed parameter, and performTest uses Convert.ToInt16, so values
            // from -32768 to 32767 are accepted.
            Parameters[0].Type = eDataType.s;

            enabled = true;
        }

        public override string getReport()
        {
            return "Radio Test CFG TX IF {0}";
        }

        public override int performTest()
        {
            return TestEngine.radiotestCfgTxIf(engine.truetest_handle, Convert.ToInt16(Parameters[0].Value));
        }
    }

    public class cfgXTALFtrimTest : radioTest
    {
        public cfgXTALFtrimTest() : base()
        {
            Name = "CFG XTAL FTRIM";
            Id = 29;

            no_params = 1;

            Parameters[0] = new TestParam();
            Parameters[0].Name = "Crystal Trim (hex)";
            Parameters[0].Value = 32;
            // Type x marks this entry. performTest converts it to UInt16 like the other
            // single-value configuration tests.
            Parameters[0].Type = eDataType.x;

            enabled = true;
        }

        public override string getReport()
        {
            return "Radio Test CFG XTAL FTRIM {0}";
        }

        public override int performTest()
        {
            return TestEngine.radiotestCfgXtalFtrim(engine.truetest_handle, Convert.ToUInt16(Parameters[0].Value));
        }
    }

    public class cfgUapLapTest : radioTest
    {
        public cfgUapLapTest() : base()
        {
            Name = "CFG UAP/LAP";
            Id = 30;

            no_params = 3;

            Parameters[0] = new TestParam();
            Parameters[0].Name = "uint16 UAP";
            Parameters[0].Value = 107;
            Parameters[0].Type = eDataType.x;

            Parameters[1] = new TestParam();
            Parameters[1].Name = "upper word of uint32 LAP";
            Parameters[1].Value = 198;
            Parameters[1].Type = eDataType.x;

            Parameters[2] = new TestParam();
            Parameters[2].Name = "lower word of uint32 LAP";
            Parameters[2].Value = 38526;
            Parameters[2].Type = eDataType.x;

            enabled = true;
        }

        public override string getReport()
        {
            return "Radio Test CFG UAP/LAP {0}";
        }

        public override int performTest()
        {
            // Joins the two LAP words the same way as CFG BIT ERR: the defaults 198 and 38526 give
            // 198 × 65536 + 38526 = 13014654. UAP is sent on its own as a UInt16.
            uint lap = (Convert.ToUInt32(Parameters[1].Value) << 16) | Convert.ToUInt32(Parameters[2].Value);
            return TestEngine.radiotestCfgUapLap(engine.truetest_handle, Convert.ToUInt16(Parameters[0].Value), lap);
        }
    }

    public class cfgIqTrimTest : radioTest
    {
        public cfgIqTrimTest() : base()
        {
            Name = "CFG IQ TRIM";
            Id = 32;

            no_params = 1;

            Parameters[0] = new TestParam();
            Parameters[0].Name = "IQ Trim (hex)";
            Parameters[0].Value = 329;
            Parameters[0].Type = eDataType.x;

            enabled = true;
        }

        public override string getReport()
        {
            return "Radio Test CFG IQ TRIM {0}";
        }

        public override int performTest()
        {
            // Sends the single trim value as a UInt16, with no further checks.
            return TestEngine.radiotestCfgIqTrim(engine.truetest_handle, Convert.ToUInt16(Parameters[0].Value));
        }
    }

    public class cfgTxTrimTest : radioTest
    {
        public cfgTxTrimTest() : base()
        {
            Name = "CFG TX TRIM";
            Id = 33;

            no_params = 1;

            Parameters[0] = new TestParam();
            // The range 0-7 in the label is not checked in this class. Only the UInt16 conversion
            // in performTest limits the value.
            Parameters[0].Name = "Trim (0-7)";
            Parameters[0].Value = 7;
            Parameters[0].Type = eDataType.u;

            enabled = true;
        }

        public override string getReport()
        {
            return "Radio Test CFG TX TRIM {0}";
        }

        public override int performTest()
        {
            return TestEngine.radiotestCfgTxTrim(engine.truetest_handle, Convert.ToUInt16(Parameters[0].Value));
        }
    }

    public class cfgLoLvlTest : radioTest
    {
        public cfgLoLvlTest() : base()
        {
            Name = "CFG LO LVL";
            Id = 35;

            no_params = 1;

            Parameters[0] = new TestParam();
            // As with CFG TX TRIM, the 0-15 in the label is not enforced here beyond the UInt16
            // conversion.
            Parameters[0].Name = "LO level (0-15)";
            Parameters[0].Value = 13;
            Parameters[0].Type = eDataType.u;

            enabled = true;
        }

        public override string getReport()
        {
            return "Radio Test CFG LO LVL {0}";
        }

        public override int performTest()
        {
            return TestEngine.radiotestCfgLoLvl(engine.truetest_handle, Convert.ToUInt16(Parameters[0].Value));
        }
    }

    public class deepSleepTest : radioTest
    {
        public deepSleepTest() : base()
        {
            Name = "DEEP SLEEP";
            Id = 10;

            no_params = 0;

            enabled = true;
        }

        public override string getReport()
        {
            return "Radio Test Deep Sleep {0}";
        }

        /// <summary>
        /// Takes no parameters, so only the handle is passed, and the engine status is returned
        /// unchanged.
        /// </summary>
        public override int performTest()
        {
            return TestEngine.radiotestDeepSleep(engine.truetest_handle);
        }
    }

    public class pcmLBTest : radioTest
    {
        public pcmLBTest() : base()
        {
            Name = "PCM LB";
            Id = 11;

            no_params = 1;

            Parameters[0] = new TestParam();
            Parameters[0].Name = "PCM Mode";
            Parameters[0].Value = 1;
            Parameters[0].Type = eDataType.u;

            enabled = true;
        }

        public override string getReport()
        {
            return "Radio Test PCM LB {0}";
        }

        public override int performTest()
        {
            // PCM LB and PCM EXT LB have the same single PCM Mode parameter but call different
            // engine functions.
            return TestEngine.radiotestPcmLb(engine.truetest_handle, Convert.ToUInt16(Parameters[0].Value));
        }
    }

    public class PcmExtLBTest : radioTest
    {
        public PcmExtLBTest() : base()
        {
            Name = "PCM EXT LB";
            Id = 28;

            no_params = 1;

            Parameters[0] = new TestParam();
            Parameters[0].Name = "PCM Mode";
            Parameters[0].Value = 1;
            Parameters[0].Type = eDataType.u;

            enabled = true;
        }

        public override string getReport()
        {
            return "Radio Test PCM EXT LB {0}";
        }

        public override int performTest()
        {
            return TestEngine.radiotestPcmExtLb(engine.truetest_handle, Convert.ToUInt16(Parameters[0].Value));
        }
    }

    public class stereoCodecLBTest : radioTest
    {
        public stereoCodecLBTest() : base()
        {
            Name = "STEREO CODEC LB";
            Id = 48;

            no_params = 2;

            Parameters[0] = new TestParam();
            Parameters[0].Name = "Sample Rate (Hz)";
            // Convert.ToUInt16 in performTest throws OverflowException for a sample rate above
            // 65535.
            Parameters[0].Value = 8000;
            Parameters[0].Type = eDataType.u;

            Parameters[1] = new TestParam();
            Parameters[1].Name = "Route (0-3)";
            Parameters[1].Value = 0;
            Parameters[1].Type = eDataType.u;

            enabled = true;
        }

        public override string getReport()
        {
            return "Radio Test Stereo Codec LB {0}";
        }

        public override int performTest()
        {
            // Sample rate and route are both sent as UInt16, with the rate first.
            return TestEngine.radiotestStereoCodecLB(engine.truetest_handle, Convert.ToUInt16(Parameters[0].Value), Convert.ToUInt16(Parameters[1].Value));
        }
    }
}
