/*
 * Defines a disabled radio test with two signed trims starting at 0; performTest returns -1
 * without calling the engine.
 */
using System;

namespace BlueTest3 {
	public class cfgTxRfTrimTest : radioTest {
		public cfgTxRfTrimTest() {
			Name = "CFG TX RF TRIM";
			Id = 40;
			no_params = 2;
			Parameters[0] = new TestParam();
			// The -4 to +3 range lives only in the label; nothing in this class enforces it.
			Parameters[0].Name = "Trim 1 (-4 - +3)";
			Parameters[0].Value = 0;
			Parameters[0].Type = eDataType.s;
			Parameters[1] = new TestParam();
			Parameters[1].Name = "Trim 2 (-4 - +3)";
			Parameters[1].Value = 0;
			Parameters[1].Type = eDataType.s;
			enabled = false;
		}
		public override string getReport() {
			return "Radio Test CFG TX RF TRIM {0}";
		}
		public override int performTest() {
			return -1;
		}
	}
}
