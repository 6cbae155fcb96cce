/*
 * Converts its two parameters, a PIO line and a 0/1 sync-or-clock selector, to ushort and passes
 * them with the engine handle to the PCM timing-in radio test, returning its result.
 */
using System;

namespace BlueTest3 {
	public class pcmTimingInTest : radioTest {
		public pcmTimingInTest() {
			Name = "PCM TIMING IN";
			Id = 43;
			no_params = 2;
			Parameters[0] = new TestParam();
			Parameters[0].Name = "PIO line out (0-7)";
			Parameters[0].Value = 0;
			Parameters[0].Type = eDataType.u;
			Parameters[1] = new TestParam();
			Parameters[1].Name = "0=SYNC, 1=CLK";
			Parameters[1].Value = 0;
			Parameters[1].Type = eDataType.u;
            enabled = true;
		}
		public override string getReport() {
			return "Radio Test PCM TIMING IN {0}";
		}
		public override int performTest() {
			// Values outside 0–65535 throw OverflowException here, before the engine is called.
			ushort pio_line = Convert.ToUInt16(Parameters[0].Value);
			ushort clk_sync = Convert.ToUInt16(Parameters[1].Value);
			return TestEngine.radiotestPcmTimingIn(Test.engine.truetest_handle, pio_line, clk_sync);
		}

	}
}
