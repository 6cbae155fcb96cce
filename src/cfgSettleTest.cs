/*
 * Defines a disabled radio test with one signed parameter, Offset, defaulting to 130; performTest
 * returns -1 and never reads the parameter or calls the engine.
 */
using System;

namespace BlueTest3 {
    public class cfgSettleTest : radioTest {
        public cfgSettleTest() {
            Name = "CFG SETTLE";
			Id = 37;
            no_params = 1;
            Parameters[0] = new TestParam();
			Parameters[0].Name = "Offset";
			Parameters[0].Value = 130;
			Parameters[0].Type = eDataType.s;
			enabled = false;
        }

        public override string getReport() {
            return "Radio Test CFG SETTLE {0}";
        }

        public override int performTest() {
            return -1;
        }
    }
}
