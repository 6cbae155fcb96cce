/*
 * Defines a disabled radio test with one unsigned Country Code parameter defaulting to 0;
 * performTest returns -1 without reading it or calling the engine.
 */
using System;

namespace BlueTest3 {
    public class vcotrimTest : radioTest {
        public vcotrimTest() {
            Name = "VCOTRIM";
			Id = 14;
			no_params = 1;
			Parameters[0] = new TestParam();
			Parameters[0].Name = "Country Code";
			Parameters[0].Value = 0;
			Parameters[0].Type = eDataType.u;
			enabled = false;
        }
        public override string getReport() {
            return "Radio Test VCOTRIM {0}";
        }
        public override int performTest() {
            return -1;
        }
    }
}
