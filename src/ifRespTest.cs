/*
 * Defines a disabled radio test with three parameters, a sample count and start and finish values;
 * performTest returns -1, so none of them reach the engine.
 */
using System;

namespace BlueTest3 {
    public class ifRespTest : radioTest {
        public ifRespTest() {
            Name = "IF RESP";
			Id = 13;
            no_params = 3;
            Parameters[0] = new TestParam();
			// The sample count is typed u, unlike the two f-typed bounds that follow.
			Parameters[0].Name = "No. of Samples";
			Parameters[0].Value = 10;
			Parameters[0].Type = eDataType.u;
			Parameters[1] = new TestParam();
			Parameters[1].Name = "Start (MHz)";
			Parameters[1].Value = 4;
			Parameters[1].Type = eDataType.f;
            Parameters[2] = new TestParam();
			Parameters[2].Name = "Finish (MHz)";
			Parameters[2].Value = 12288;
			Parameters[2].Type = eDataType.f;
			enabled = false;
        }
        public override string getReport() {
            return "Radio Test IF RESP {0}";
        }
        public override int performTest() {
            return -1;
        }

    }
}
