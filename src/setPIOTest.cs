/*
 * Writes a binary mask and values from its two parameters to the device's PIO, then reads the PIO
 * back and shows the read-back state in the dialog.
 */
using System;

namespace BlueTest3 {
    public class setPIOTest : Test {
        public setPIOTest() {
            Name = "Set PIO";
            Id = 49;
            no_params = 2;
            Parameters[0] = new TestParam();
            Parameters[0].Name = "Mask (binary)";
            Parameters[0].Value = 0xFF;
            Parameters[0].Type = eDataType.bin;
            Parameters[1] = new TestParam();
            Parameters[1].Name = "Values (binary)";
            Parameters[1].Value = 0x00;
            Parameters[1].Type = eDataType.bin;
			enabled = true;
        }

        public override string getReport() {
            return "";
        }

        public override int performTest() {
            ushort mask = Convert.ToUInt16(Parameters[0].Value);
            ushort values = Convert.ToUInt16(Parameters[1].Value);
            // If the write does not return 1, its result is returned without a read-back.
            int result = TestEngine.bccmdSetPio(Test.engine.truetest_handle, mask, values);
            if (result == 1) {
                // The read overwrites mask and values, so the dialog shows what the device
                // reports, not what was requested.
                result = TestEngine.bccmdGetPio(Test.engine.truetest_handle, ref mask, ref values);
                if (result == 1) {
                    Test.dialog.reportMaskPort(mask, values);
                }
            }
            return result;
        }
    }
}
