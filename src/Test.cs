/*
 * Defines the editable parameter value and the base class that every radio test derives from.
 * TestParam keeps one int and converts it to and from the text shown in the window, following its
 * eDataType. Test holds up to three such parameters and virtual hooks whose defaults do nothing:
 * no command, no report, a result of -1 and no polling. The static engine and dialog are shared by
 * all tests, and MainForm sets them before any test runs.
 */
using System;

namespace BlueTest3
{
    /// <summary>
    /// x is read and written in hex, bin in binary, b as 0 or 1 only, and p as an Ext,Int power
    /// pair; every other type uses plain decimal.
    /// </summary>
    public enum eDataType { u, s, x, bin, b, p, f }

    public class TestParam
    {
        public string Name;
        public int Value;
        public eDataType Type;

        // Type p packs two powers in one word: external in the high byte, internal in the low byte.
        public void getPowerValues(ref ushort powerInternal, ref ushort powerExternal)
        {
            powerInternal = (ushort)(Value & 0xFF);
            powerExternal = (ushort)((Value >> 8) & 0xFF);
        }

        public string getValueText()
        {
            switch (Type)
            {
                case eDataType.x:
                    // Uppercase hex without a prefix, so 63 shows as 3F.
                    return Value.ToString("X");
                case eDataType.bin:
                    return Convert.ToString(Value, 2);
                case eDataType.p:
                    ushort powerInternal = 0;
                    ushort powerExternal = 0;
                    getPowerValues(ref powerInternal, ref powerExternal);
                    // External comes first, the order setValueText expects: Value 0xFF32 shows as
                    // 255,50.
                    return powerExternal + "," + powerInternal;
                default:
                    return Value.ToString();
            }
        }

        // Sets Value from text in the Type's notation; false, and Value kept, when the text does not parse.
        public bool setValueText(string text)
        {
            try
            {
                switch (Type)
                {
                    case eDataType.x:
                        // Base 16 reads 03f as 63; a character such as G throws and is caught
                        // below.
                        Value = Convert.ToInt32(text, 16);
                        break;
                    case eDataType.bin:
                        // Base 2 reads 001010 as 10, while 102 throws and is caught.
                        Value = Convert.ToInt32(text, 2);
                        break;
                    case eDataType.b:
                        if (text != "0" && text != "1")
                        {
                            return false;
                        }
                        Value = int.Parse(text);
                        break;
                    case eDataType.p:
                        string[] powers = text.Split(',');
                        if (powers.Length != 2)
                        {
                            return false;
                        }
                        // byte.Parse allows spaces around each number and rejects anything above
                        // 255: 200, 40 gives 0xC828, while 256,0 overflows and is caught.
                        Value = (byte.Parse(powers[0]) << 8) | byte.Parse(powers[1]);
                        break;
                    default:
                        // Decimal with an optional sign, so -1 is accepted; an empty field throws
                        // and is caught.
                        Value = int.Parse(text);
                        break;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    public class Test
    {
        public const int BCCMDVARID_RADIOTEST = 0x5004;
        public const int RADIOTEST_TIMEOUT = 1000;

        public static TestEngine engine;
        public static MainForm dialog;

        public string Name;
        public int Id;
        /// <summary>
        /// How many of Parameters are in use; MainForm shows and reads only that many, so it must
        /// not exceed 3.
        /// </summary>
        public int no_params;
        public bool enabled;
        public bool needsHq;
        public TestParam[] Parameters;

        public Test()
        {
            // Three slots, left null here; only the first no_params of them are ever read.
            Parameters = new TestParam[3];
        }

        public virtual int getVarID()
        {
            return 0;
        }

        public virtual bool describeCommand(ref string reportString)
        {
            return false;
        }

        public virtual string getReport()
        {
            return "";
        }

        public virtual int performTest()
        {
            // -1 is not 1, so a test that does not override this is reported as FAILED (-1).
            return -1;
        }

        public virtual int performCtsTest()
        {
            return 0;
        }

        // The period in ms at which performCtsTest polls after a successful run; 0 for no polling.
        public virtual int getCtsTestPeriod()
        {
            return 0;
        }

        public virtual bool getExecuteValidity()
        {
            // Requires an open handle, and a test with needsHq also needs a transport that carries
            // HQ, so over SPI such a test stays disabled.
            return engine.truetest_handle != 0 && (!needsHq || engine.carriesHq);
        }
    }
}
