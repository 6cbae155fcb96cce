/*
 * xUnit tests that drive MainForm as a user would: choosing a transport and port, selecting tests
 * by their list names, typing into parameter fields and clicking buttons, then checking the text
 * added to the report pane. Each test gets a new, shown form, and teardown closes the engine so no
 * connection outlives a test. The helpers return only the report text a click added, so each
 * assertion sees that click's output alone.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BlueTest3;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BluetoothChipTest.Tests
{
    // Drives the main window as Program creates it, connected to the stand-in in stubs/.
    public class WindowTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test starts with its own form, a
        /// new engine and no connection.
        /// </summary>
        private readonly MainForm form = new MainForm();

        public WindowTests()
        {
            // PerformClick does nothing unless the button can be selected, which needs a shown
            // form; a disabled Execute therefore sends nothing when clicked.
            form.Show();
        }

        public void Dispose()
        {
            // Closing first releases any handle the test opened; close does nothing if there is
            // none.
            Test.engine.close();
            form.Dispose();
        }

        private string connect(string transport, string port)
        {
            form.transportBox.SelectedItem = transport;
            form.portBox.Text = port;
            return click(form.connectButton);
        }

        private void select(string name)
        {
            // Raises SelectedIndexChanged, which reloads the fields from the stored values, so any
            // typing must come after this.
            form.testList.SelectedItem = name;
        }

        // Selects the test, types the values into its fields, executes it and gives what it reported.
        private string execute(string name, params string[] values)
        {
            select(name);
            for (int i = 0; i < values.Length; i++)
            {
                // Only the first values.Length fields are overwritten; the rest keep the values
                // the selection showed.
                form.paramBoxes[i].Text = values[i];
            }
            return click(form.executeButton);
        }

        private string click(Button button)
        {
            // The length before the click marks where the new report text begins.
            int start = form.reportBox.Text.Length;
            button.PerformClick();
            return form.reportBox.Text.Substring(start);
        }

        [Fact]
        public void StartListsTheEnabledTestsInIdOrder()
        {
            var names = form.testList.Items.Cast<string>().ToList();
            // 39 of the 51 tests MainForm constructs are enabled.
            Assert.Equal(39, names.Count);
            Assert.Equal(new[] { "PAUSE", "TXSTART", "RXSTART1", "RXSTART2" }, names.Take(4));
            Assert.Equal(new[] { "Provoke Fault", "------------", "Read chip version", "ENABLE DUT MODE" }, names.Skip(35));
            Assert.DoesNotContain("BUILD LUT", names);
            Assert.DoesNotContain("RX LOOP BACK", names);
        }

        [Fact]
        public void ConnectsOverBcspAndDisconnects()
        {
            // Nothing is connected yet, so the first test's getExecuteValidity is false.
            Assert.False(form.executeButton.Enabled);
            Assert.Contains("Connected over BCSP on COM1.", connect("BCSP", "COM1"));
            Assert.Equal("Disconnect", form.connectButton.Text);
            Assert.True(form.executeButton.Enabled);

            Assert.Contains("Disconnected.", click(form.connectButton));
            Assert.Equal("Connect", form.connectButton.Text);
            Assert.False(form.executeButton.Enabled);
        }

        [Theory]
        [InlineData("BCSP", "COM0")]
        [InlineData("SPI", "LPT1")]
        public void RefusedPortIsReportedAndStaysClosed(string transport, string port)
        {
            // COM0 is refused by the engine; LPT1 is not a number, so SPI never reaches openSpi.
            Assert.Contains("Could not connect over " + transport + " on " + port + ".", connect(transport, port));
            Assert.Equal("Connect", form.connectButton.Text);
            Assert.False(form.executeButton.Enabled);
        }

        /// <summary>
        /// In hex, 20 is 32 and 03f reads as 63, shown as 3F; in binary, 11111111 is 255 and 001010
        /// reads as 10, shown as 1010; the power 255,50 is 0xFF32, and 200, 40 parses despite the
        /// space and shows as 200,40.
        /// </summary>
        [Theory]
        [InlineData("CFG XTAL FTRIM", 0, "20", "03f", "3F")]
        [InlineData("Set PIO", 0, "11111111", "001010", "1010")]
        [InlineData("TXSTART", 1, "255,50", "200, 40", "200,40")]
        public void ParameterIsShownInItsNotationAndReadBack(string name, int index, string shown, string typed, string readBack)
        {
            connect("BCSP", "COM1");
            select(name);
            Assert.Equal(shown, form.paramBoxes[index].Text);

            form.paramBoxes[index].Text = typed;
            click(form.executeButton);
            // Selecting another test and then this one again makes the field reload from the
            // stored Value instead of keeping the typed text.
            select("PAUSE");
            select(name);
            Assert.Equal(readBack, form.paramBoxes[index].Text);
        }

        [Fact]
        public void TxstartWithEditedValuesReportsTheSentCommandAndOk()
        {
            connect("BCSP", "COM1");
            string report = execute("TXSTART", "2402", "200,40", "5");
            // 2402 is 0x0962, and the power 200,40 packs to (200 << 8) | 40 = 0xC828.
            Assert.Contains("Sent Command Varid 5004, parameters: 0001, 0962, C828, 0005.", report);
            Assert.Contains("Radio Test TXSTART OK", report);
        }

        /// <summary>
        /// Each row breaks a different parse rule: an empty decimal, a byte above 255, a power
        /// without a comma, a G in hex, a 2 in binary, and a 2 in a 0-or-1 field.
        /// </summary>
        [Theory]
        [InlineData("TXSTART", "LO Freq. (MHz)", "", "255,50", "0")]
        [InlineData("TXSTART", "Power (Ext,Int)", "2441", "256,0", "0")]
        [InlineData("TXSTART", "Power (Ext,Int)", "2441", "255", "0")]
        [InlineData("CFG XTAL FTRIM", "Crystal Trim (hex)", "G1")]
        [InlineData("Set PIO", "Mask (binary)", "102", "0")]
        [InlineData("RXSTART1", "hi-side", "2441", "2", "0")]
        public void FieldThatDoesNotParseSendsNothing(string name, string field, params string[] values)
        {
            connect("BCSP", "COM1");
            string report = execute(name, values);
            Assert.Contains("Invalid value for " + field + ": nothing sent.", report);
            Assert.DoesNotContain("Sent Command", report);
            Assert.DoesNotContain("OK", report);
        }

        [Fact]
        public void ValueOutOfRangeIsReportedAndTheWindowStaysUsable()
        {
            connect("BCSP", "COM1");
            // 10000 parses as a decimal, so the field is accepted; the Name-and-colon prefix comes
            // only from the catch in executeButton_Click, so the run itself threw.
            string report = execute("CFG IQ TRIM", "10000");
            Assert.StartsWith("CFG IQ TRIM: ", report);
            Assert.DoesNotContain("Sent Command", report);
            Assert.Contains("Radio Test PAUSE OK", execute("PAUSE"));
        }

        [Fact]
        public void ProvokeFaultReportsTheCodeItSent()
        {
            connect("BCSP", "COM1");
            // 1F is typed in hex, and the report gives it back in hex.
            Assert.Contains("Provoke Fault 0x1F OK", execute("Provoke Fault", "1F"));
        }

        [Fact]
        public void CfgIqTrimThenRadioStatusShowsTheTrimInHex()
        {
            connect("BCSP", "COM1");
            execute("CFG IQ TRIM", "1A5");
            string report = execute("RADIO STATUS");
            Assert.Contains("IQ trim: 0x1A5", report);
            Assert.Contains("Radio Test RADIO STATUS OK", report);
        }

        [Fact]
        public void TxstartPowerThenRadioStatusFullShowsBothLevels()
        {
            connect("BCSP", "COM1");
            execute("TXSTART", "2441", "255,50", "0");
            string report = execute("RADIO STATUS FULL");
            // The power 255,50 is stored as 0xFF32, and the status read reports each byte as its
            // own level.
            Assert.Contains("Internal transmission level: 50", report);
            Assert.Contains("External transmission level: 255", report);
        }

        [Theory]
        [InlineData("RXDATA1", "RXPKTSTATS: NP: 16, NGP: 12, NCP: 4, RSSI: 96,1.")]
        [InlineData("RXSTART2", "RSSI: 96.")]
        [InlineData("BIT ERR1", "Bits received                    10000")]
        public void ContinuousTestPollsUntilPause(string name, string polled)
        {
            connect("BCSP", "COM1");
            // Fields past a test's no_params are hidden and ignored.
            execute(name, "2441", "0", "4");
            Assert.True(form.ctsTimer.Enabled);
            Assert.Equal(500, form.ctsTimer.Interval);

            DateTime end = DateTime.Now.AddSeconds(5);
            // Timer ticks arrive only through the message loop, so the test pumps it for up to 5
            // seconds until the polled line appears.
            while (!form.reportBox.Text.Contains(polled) && DateTime.Now < end)
            {
                Application.DoEvents();
            }
            Assert.Contains(polled, form.reportBox.Text);

            execute("PAUSE");
            // Every execution stops the timer first, and PAUSE does not start it again.
            Assert.False(form.ctsTimer.Enabled);
        }

        [Fact]
        public void DisconnectStopsPolling()
        {
            connect("BCSP", "COM1");
            execute("RXDATA1");
            click(form.connectButton);
            // The disconnect branch stops the timer before it closes the handle.
            Assert.False(form.ctsTimer.Enabled);
        }

        [Fact]
        public void OverSpiOnlyTestsWithoutHqCanBeExecuted()
        {
            Assert.Contains("Connected over SPI on 1.", connect("SPI", "1"));
            foreach (string name in new[] { "RADIO STATUS", "RXDATA1", "Provoke Fault" })
            {
                select(name);
                // These tests need HQ, which SPI does not carry, so Execute stays disabled.
                Assert.False(form.executeButton.Enabled, name);
            }
            Assert.Contains("Radio Test CFG PKT OK", execute("CFG PKT"));
        }

        [Fact]
        public void SetPioThenReadPioReportsTheBitsSet()
        {
            connect("BCSP", "COM1");
            // The reported port is the typed port ANDed with the mask: 10100101 & 11110000 =
            // 10100000.
            Assert.Contains("Mask: 11110000, Port: 10100000", execute("Set PIO", "11110000", "10100101"));
            // Equal rather than Contains, because Read PIO must write just this one line.
            Assert.Equal("Mask: 11110000, Port: 10100000" + Environment.NewLine, execute("Read PIO"));
        }

        [Fact]
        public void ReadChipVersionReportsItInHex()
        {
            connect("BCSP", "COM1");
            Assert.Equal("Chip version: 0x3A02" + Environment.NewLine, execute("Read chip version"));
        }

        [Fact]
        public void PcmToneSendsANegativeDataConstant()
        {
            connect("BCSP", "COM1");
            // -1 passes the decimal parse in setValueText, and the run is expected to succeed.
            string report = execute("PCM TONE", "2", "6", "-1");
            Assert.Contains("Radio Test PCM TONE OK", report);
        }
    }
}
