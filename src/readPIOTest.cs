/*
 * Reads the PIO mask and values from the device through the engine and, when the read returns 1,
 * shows them in the dialog; the read's result is returned either way.
 */
namespace BlueTest3 {
    public class readPIOTest : Test {
        public readPIOTest() {
            Name = "Read PIO";
            Id = 50;
            no_params = 0;
			enabled = true;
        }

        public override string getReport() {
            return "";
        }

        public override int performTest() {
            ushort mask = 0, values = 0;
            int result = TestEngine.bccmdGetPio(Test.engine.truetest_handle, ref mask, ref values);
            if (result == 1) {
                Test.dialog.reportMaskPort(mask, values);
            }
            return result;
        }
    }
}
