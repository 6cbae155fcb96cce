/*
 * Passes a start and finish channel, 0 and 78 by default, with the engine handle to the settle
 * radio test and returns its result.
 */
using System;

namespace BlueTest3 {
	public class settleTest : radioTest {
		public settleTest() {
			Name = "SETTLE";
			Id = 12;
			no_params = 2;
			Parameters[0] = new TestParam();
			Parameters[0].Name = "Start Channel";
			Parameters[0].Value = 0;
			Parameters[0].Type = eDataType.u;
			Parameters[1] = new TestParam();
			Parameters[1].Name = "Finish Channel";
			Parameters[1].Value = 78;
			Parameters[1].Type = eDataType.u;
			enabled = true;
			needsHq = true;
		}
		public override string getReport() {
			return "Radio Test SETTLE {0}";
		}
		public override int performTest() {
			// Both channels go through Convert.ToUInt16, which throws OverflowException for values
			// outside 0–65535.
			ushort start = Convert.ToUInt16(Parameters[0].Value);
			ushort end = Convert.ToUInt16(Parameters[1].Value);
			return TestEngine.radiotestSettle(Test.engine.truetest_handle, start, end);
		}
	}
}
