/*
 * Sends a hex fault code from its one parameter to the provoke-fault command; the code is kept in
 * faultToProvoke so getReport can show the value used by the last performTest.
 */
using System;

namespace BlueTest3 {
    public class provokeFaultTest : Test {
        /// <summary>
        /// Stays 0 until performTest runs, so an earlier getReport shows 0x0.
        /// </summary>
        private ushort faultToProvoke = 0;

        public provokeFaultTest() {
            Name = "Provoke Fault";
            Id = 51;
            no_params = 1;
            Parameters[0] = new TestParam();
            Parameters[0].Name = "Fault (hex)";
            Parameters[0].Value = 0x0;
            Parameters[0].Type = eDataType.x;
			enabled = true;
			needsHq = true;
        }

		public override string getReport() {
			// Format "X" gives uppercase hex, so 26 shows as "1A".
			return "Provoke Fault 0x" + Microsoft.VisualBasic.Strings.Format(faultToProvoke, "X") + " {0}";
        }

        public override int performTest() {
            faultToProvoke = Convert.ToUInt16(Parameters[0].Value);
            return TestEngine.bccmdProvokeFault(Test.engine.truetest_handle, faultToProvoke);
        }
    }
}
