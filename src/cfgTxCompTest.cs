/*
 * Defines a disabled radio test with two signed parameters, TX Offset and LO Offset, both starting
 * at 0; performTest returns -1 without reading them or calling the engine.
 */
using System;

namespace BlueTest3 {
    public class cfgTxCompTest : radioTest {
        public cfgTxCompTest() {
            Name = "CFG TX COMP";
			Id = 36;
            // no_params matches the two Parameters slots filled below.
            no_params = 2;
            Parameters[0] = new TestParam();
			Parameters[0].Name = "TX Offset";
			Parameters[0].Value = 0;
			Parameters[0].Type = eDataType.s;
            Parameters[1] = new TestParam();
			Parameters[1].Name = "LO Offset";
			Parameters[1].Value = 0;
			Parameters[1].Type = eDataType.s;
			enabled = false;
        }
        public override string getReport() {
            return "Radio Test CFG TX COMP {0}";
        }
        public override int performTest() {
            return -1;
        }

    }
}
