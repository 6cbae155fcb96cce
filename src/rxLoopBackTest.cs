/*
 * Defines a disabled radio test with a LO frequency parameter and a power parameter of type p, and
 * sets needsHq; performTest returns -1 without using them.
 */
using System;

namespace BlueTest3 {
	public class rxLoopBackTest : radioTest {
		public rxLoopBackTest() {
			Name = "RX LOOP BACK";
			Id = 25;
			no_params = 2;
			Parameters[0] = new TestParam();
			Parameters[0].Name = "LO Freq. (MHz)";
			Parameters[0].Value = 2441;
			Parameters[0].Type = eDataType.u;
			Parameters[1] = new TestParam();
			Parameters[1].Name = "Power (Ext,Int)";
			Parameters[1].Value = 0xFF52;
			Parameters[1].Type = eDataType.p;
			enabled = false;
			needsHq = true;
		}
		public override string getReport() {
			return "Radio Test RX LOOP BACK {0}";
		}
		public override int performTest() {
			return -1;
		}

	}
}
