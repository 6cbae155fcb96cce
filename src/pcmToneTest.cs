/*
 * Converts its three parameters, frequency, amplitude and a signed data constant, to ushort and
 * passes them with the engine handle to the PCM tone radio test, returning that call's result.
 */
using System;

namespace BlueTest3 {
	public class pcmToneTest : radioTest {
		public pcmToneTest() {
			Name = "PCM TONE";
			Id = 41;
			no_params = 3;
			Parameters[0] = new TestParam();
			Parameters[0].Name = "Frequency (0-5)";
			Parameters[0].Value = 2;
			Parameters[0].Type = eDataType.u;
			Parameters[1] = new TestParam();
			Parameters[1].Name = "Amplitude (0-8)";
			Parameters[1].Value = 6;
			Parameters[1].Type = eDataType.u;
			Parameters[2] = new TestParam();
			Parameters[2].Name = "Data Constant";
			Parameters[2].Value = 0;
			Parameters[2].Type = eDataType.s;
			enabled = true;
		}
		public override string getReport() {
			return "Radio Test PCM TONE {0}";
		}
		public override int performTest() {
			ushort freq = Convert.ToUInt16(Parameters[0].Value);
			ushort amplitude = Convert.ToUInt16(Parameters[1].Value);
			// The constant goes through Int16 first, so negative values are accepted and the cast
			// keeps their bit pattern: -1 reaches the engine as 0xFFFF.
			ushort constant = (ushort)Convert.ToInt16(Parameters[2].Value);
			return TestEngine.radiotestPcmTone(Test.engine.truetest_handle, freq, amplitude, constant);
		}

	}
}
