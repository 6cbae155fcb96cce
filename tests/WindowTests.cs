using System;
using System.Linq;
using BlueTest3;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BluetoothChipTest.Tests
{
    // Drives the main window as Program creates it, connected to the stand-in in stubs/.
    public class WindowTests : IDisposable
    {
        private readonly MainForm form = new MainForm();

        public WindowTests()
        {
            form.Show();
        }

        public void Dispose()
        {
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
            form.testList.SelectedItem = name;
        }

        // Selects the test, types the values into its fields, executes it and gives what it reported.
        private string execute(string name, params string[] values)
        {
            select(name);
            for (int i = 0; i < values.Length; i++)
            {
                form.paramBoxes[i].Text = values[i];
            }
            return click(form.executeButton);
        }

        private string click(System.Windows.Forms.Button button)
        {
            int start = form.reportBox.Text.Length;
            button.PerformClick();
            return form.reportBox.Text.Substring(start);
        }

        [Fact]
        public void StartListsTheEnabledTestsInIdOrder()
        {
            var names = form.testList.Items.Cast<string>().ToList();
            Assert.Equal(39, names.Count);
            Assert.Equal(new[] { "PAUSE", "TXSTART", "RXSTART1", "RXSTART2" }, names.Take(4));
            Assert.Equal(new[] { "Provoke Fault", "------------", "Read chip version", "ENABLE DUT MODE" }, names.Skip(35));
            Assert.DoesNotContain("BUILD LUT", names);
            Assert.DoesNotContain("RX LOOP BACK", names);
        }

        [Fact]
        public void ConnectsOverBcspAndDisconnects()
        {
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
            Assert.Contains("Could not connect over " + transport + " on " + port + ".", connect(transport, port));
            Assert.Equal("Connect", form.connectButton.Text);
            Assert.False(form.executeButton.Enabled);
        }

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
            select("PAUSE");
            select(name);
            Assert.Equal(readBack, form.paramBoxes[index].Text);
        }

        [Fact]
        public void TxstartWithEditedValuesReportsTheSentCommandAndOk()
        {
            connect("BCSP", "COM1");
            string report = execute("TXSTART", "2402", "200,40", "5");
            Assert.Contains("Sent Command Varid 5004, parameters: 0001, 0962, C828, 0005.", report);
            Assert.Contains("Radio Test TXSTART OK", report);
        }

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
            string report = execute("CFG IQ TRIM", "10000");
            Assert.StartsWith("CFG IQ TRIM: ", report);
            Assert.DoesNotContain("Sent Command", report);
            Assert.Contains("Radio Test PAUSE OK", execute("PAUSE"));
        }
    }
}
