/*
 * Requests the full radio status, then fetches it as an array of ushorts through the engine and
 * prints each entry as a labelled line in the dialog; the result of the last engine call made is
 * returned.
 */
namespace BlueTest3 {
    public class radioStatusFullTest : radioTest {
        public radioStatusFullTest() {
            Name = "RADIO STATUS FULL";
            Id = 39;
            no_params = 0;
            enabled = true;
			needsHq = true;
        }
        public override string getReport() {
            return "Radio Test RADIO STATUS FULL {0}";
        }
        public override int performTest() {
			// The engine writes into this buffer through a ref to its first element; only indexes
			// 0 to 9 are printed.
			ushort[] report = new ushort[11];
            int result = TestEngine.radiotestRadioStatusArray(Test.engine.truetest_handle);
            // The fetch runs only if the request returned 1, and nothing is printed unless both
            // calls returned 1.
            if (result == 1) {
                result = TestEngine.hqGetRadioStatusArray(Test.engine.truetest_handle, ref report[0], RADIOTEST_TIMEOUT);
            }
            if (result == 1) {
				Test.dialog.report(true, "Radio Status Full Report:");
				Test.dialog.report(true, string.Format("    Internal transmission level: {0}", report[0]));
				Test.dialog.report(true, string.Format("    External transmission level: {0}", report[1]));
				Test.dialog.report(true, string.Format("    Internal receiver gain: {0}", report[2]));
				Test.dialog.report(true, string.Format("    Local oscillator level: {0}", report[3]));
				// IQ trim and frequency error are shown in uppercase hex, the other fields in
				// decimal.
				Test.dialog.report(true, "    IQ trim: 0x" + Microsoft.VisualBasic.Strings.Format(report[4], "X"));
				Test.dialog.report(true, string.Format("    Signal/image ratio for IQ trim: {0}", report[5]));
				Test.dialog.report(true, string.Format("    Internal receiver attenuation: {0}", report[6]));
				Test.dialog.report(true, string.Format("    Local Oscillator Amplitude: {0}", report[7]));
				Test.dialog.report(true, "    Frequency Error: 0x" + Microsoft.VisualBasic.Strings.Format(report[8], "X"));
				Test.dialog.report(true, string.Format("    Receive Frequency Error: {0}", report[9]));
			}
            return result;
        }

    }
}
