/*
 * Builds the test window: a transport picker and port field with a Connect button, a list of the
 * enabled tests, up to three parameter fields for the selected test, an Execute button and a
 * read-only report pane. The constructor sets itself and a new TestEngine as the statics every
 * Test shares, then fills tests and the list side by side, so a list index is also an index into
 * tests. Selecting a test shows its stored parameter values, and Execute parses the fields back
 * into them, runs the test and reports the command and result. A successful run may start
 * ctsTimer, which keeps calling performCtsTest on that test until the next execution or a
 * disconnect stops it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace BlueTest3
{
    public class MainForm : Form
    {
        internal ComboBox transportBox = new ComboBox();
        internal TextBox portBox = new TextBox();
        internal Button connectButton = new Button();
        internal ListBox testList = new ListBox();
        internal Label[] paramLabels = new Label[3];
        internal TextBox[] paramBoxes = new TextBox[3];
        internal Button executeButton = new Button();
        internal TextBox reportBox = new TextBox();
        /// <summary>
        /// A Windows Forms timer, so Tick runs on the UI thread between messages and never overlaps
        /// a click handler.
        /// </summary>
        internal Timer ctsTimer = new Timer();

        /// <summary>
        /// Holds only the enabled tests, in the same order as testList.Items, which selectedTest
        /// relies on.
        /// </summary>
        private List<Test> tests = new List<Test>();
        /// <summary>
        /// The test ctsTimer polls; it is set just before the timer starts, so it is never null
        /// while the timer runs.
        /// </summary>
        private Test ctsTest;

        public MainForm()
        {
            // Both statics must be set before the selection at the end of the constructor, whose
            // handler calls getExecuteValidity, which reads engine.
            Test.dialog = this;
            Test.engine = new TestEngine();

            Test[] all = new Test[]
            {
                new pauseTest(), new txStartTest(), new rxStart1Test(), new rxStart2Test(), new txData1Test(), new txData2Test(),
                new txData3Test(), new txData4Test(), new rxData1Test(), new rxData2Test(), new deepSleepTest(), new pcmLBTest(),
                new settleTest(), new ifRespTest(), new vcotrimTest(), new rfIqMatchTest(), new ifIqMatchTest(), new buildLutTest(),
                new readLutTest(), new BER1Test(), new BER2Test(), new loopBackTest(), new cfgFreqTest(), new cfgPktTest(),
                new cfgBERTest(), new rxLoopBackTest(), new BERLoopBackTest(), new configTxIfTest(), new PcmExtLBTest(),
                new cfgXTALFtrimTest(), new cfgUapLapTest(), new cfgAccErrsTest(), new cfgIqTrimTest(), new cfgTxTrimTest(),
                new radioStatusTest(), new cfgLoLvlTest(), new cfgTxCompTest(), new cfgSettleTest(), new settleRptTest(),
                new radioStatusFullTest(), new cfgTxRfTrimTest(), new pcmToneTest(), new ctsRtsLBTest(), new pcmTimingInTest(),
                new stereoCodecLBTest(), new setPIOTest(), new readPIOTest(), new provokeFaultTest(), new noTest(),
                new readChipVersionTest(), new enableDUTModeTest()
            };
            foreach (Test test in all)
            {
                // A disabled test gets neither a list row nor a slot in tests, which keeps the two
                // aligned.
                if (test.enabled)
                {
                    tests.Add(test);
                    testList.Items.Add(test.Name);
                }
            }

            Text = "Bluetooth chip test";
            ClientSize = new Size(800, 460);

            transportBox.DropDownStyle = ComboBoxStyle.DropDownList;
            transportBox.Items.AddRange(new object[] { "SPI", "BCSP" });
            // Index 1 is BCSP, so a new window connects over BCSP unless the user changes it.
            transportBox.SelectedIndex = 1;
            transportBox.SetBounds(10, 10, 80, 24);
            portBox.Text = "COM1";
            portBox.SetBounds(100, 10, 100, 24);
            connectButton.Text = "Connect";
            connectButton.SetBounds(210, 10, 100, 24);
            connectButton.Click += connectButton_Click;

            testList.SetBounds(10, 45, 180, 405);
            testList.SelectedIndexChanged += testList_SelectedIndexChanged;

            // Three label and box pairs, 55 pixels apart: pair 2 has its label at y 155 and its
            // box at y 175, just above Execute at 215.
            for (int i = 0; i < paramBoxes.Length; i++)
            {
                paramLabels[i] = new Label();
                paramLabels[i].SetBounds(200, 45 + i * 55, 170, 20);
                paramBoxes[i] = new TextBox();
                paramBoxes[i].SetBounds(200, 65 + i * 55, 170, 24);
                Controls.Add(paramLabels[i]);
                Controls.Add(paramBoxes[i]);
            }
            executeButton.Text = "Execute";
            executeButton.SetBounds(200, 215, 100, 24);
            executeButton.Click += executeButton_Click;

            reportBox.Multiline = true;
            reportBox.ReadOnly = true;
            reportBox.ScrollBars = ScrollBars.Vertical;
            reportBox.SetBounds(380, 45, 410, 405);

            ctsTimer.Tick += ctsTimer_Tick;

            Controls.AddRange(new Control[] { transportBox, portBox, connectButton, testList, executeButton, reportBox });
            // Setting the index raises SelectedIndexChanged, which fills the fields and sets
            // Execute's state for the first test.
            testList.SelectedIndex = 0;
        }

        public void report(bool newLine, string text)
        {
            // AppendText adds at the end and scrolls there; with newLine false, the next report
            // continues on the same line.
            reportBox.AppendText(newLine ? text + Environment.NewLine : text);
        }

        public void reportMaskPort(ushort mask, ushort port)
        {
            // Both values are printed in binary without leading zeros, so a mask of 0xF0 shows as
            // 11110000.
            report(true, "Mask: " + Convert.ToString(mask, 2) + ", Port: " + Convert.ToString(port, 2));
        }

        private Test selectedTest()
        {
            // Relies on testList and tests sharing indexes, and throws if nothing is selected.
            return tests[testList.SelectedIndex];
        }

        private void updateExecute()
        {
            executeButton.Enabled = selectedTest().getExecuteValidity();
        }

        private void testList_SelectedIndexChanged(object sender, EventArgs e)
        {
            Test test = selectedTest();
            for (int i = 0; i < paramBoxes.Length; i++)
            {
                // Boxes past the test's no_params are hidden; their text stays as it was and is
                // never read.
                bool shown = i < test.no_params;
                paramLabels[i].Visible = shown;
                paramBoxes[i].Visible = shown;
                if (shown)
                {
                    paramLabels[i].Text = test.Parameters[i].Name;
                    // Shows the stored Value, so a value accepted by an earlier Execute reappears
                    // when the test is selected again.
                    paramBoxes[i].Text = test.Parameters[i].getValueText();
                }
            }
            updateExecute();
        }

        private void connectButton_Click(object sender, EventArgs e)
        {
            // A nonzero handle means connected, so this click disconnects; the timer stops first
            // so that no poll runs against a closed handle.
            if (Test.engine.truetest_handle != 0)
            {
                ctsTimer.Stop();
                Test.engine.close();
                report(true, "Disconnected.");
            }
            else
            {
                int port;
                // SPI needs a numeric port: if TryParse fails, as with LPT1, openSpi is never
                // called and the click reports failure.
                bool opened = transportBox.SelectedIndex == 0
                    ? int.TryParse(portBox.Text, out port) && Test.engine.openSpi(port)
                    : Test.engine.openBcsp(portBox.Text);
                report(true, (opened ? "Connected over " : "Could not connect over ") + transportBox.Text + " on " + portBox.Text + ".");
            }
            // The caption follows the handle rather than opened, so it always matches the engine's
            // state.
            connectButton.Text = Test.engine.truetest_handle != 0 ? "Disconnect" : "Connect";
            // Opening or closing changes getExecuteValidity, so Execute's state is worked out
            // again for the selected test.
            updateExecute();
        }

        private void executeButton_Click(object sender, EventArgs e)
        {
            Test test = selectedTest();
            bool valid = true;
            // Every shown field is parsed and each bad one is reported; fields that did parse keep
            // their new values even though nothing is sent.
            for (int i = 0; i < test.no_params; i++)
            {
                if (!test.Parameters[i].setValueText(paramBoxes[i].Text))
                {
                    report(true, "Invalid value for " + test.Parameters[i].Name + ": nothing sent.");
                    valid = false;
                }
            }
            if (!valid)
            {
                return;
            }

            // Any earlier polling ends here, whatever the outcome of this run.
            ctsTimer.Stop();
            try
            {
                // A result of 1 means success; any other value is shown as FAILED with the code.
                int r = test.performTest();
                string command = "";
                if (test.describeCommand(ref command))
                {
                    report(true, command);
                }
                // getReport is a format string whose {0} receives OK or FAILED (code); an empty
                // one means no result line.
                if (test.getReport() != "")
                {
                    report(true, string.Format(test.getReport(), r == 1 ? "OK" : "FAILED (" + r + ")"));
                }
                // Polling starts only after a successful run of a test whose period is above 0,
                // and that period in ms becomes the interval.
                if (r == 1 && test.getCtsTestPeriod() > 0)
                {
                    ctsTest = test;
                    ctsTimer.Interval = test.getCtsTestPeriod();
                    ctsTimer.Start();
                }
            }
            catch (Exception ex)
            {
                // An exception from the test is reported with the test's name and leaves the
                // window open and usable.
                report(true, test.Name + ": " + ex.Message);
            }
        }

        private void ctsTimer_Tick(object sender, EventArgs e)
        {
            // The return value is ignored; any output comes from the test itself.
            ctsTest.performCtsTest();
        }
    }
}
