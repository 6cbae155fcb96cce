/*
 * Sends the enable-device-under-test-mode command on the shared engine handle and returns the
 * engine's result as this enabled, parameterless test's own result.
 */
namespace BlueTest3 {
    public class enableDUTModeTest : radioTest {
        public enableDUTModeTest() {
            Name = "ENABLE DUT MODE";
            Id = 54;
            no_params = 0;
            enabled = true;
        }

        public override string getReport() {
            return "Set Device Under Test Mode {0}";
        }

		public override int performTest() {
            return TestEngine.bccmdEnableDeviceUnderTestMode(Test.engine.truetest_handle);
        }
    }
}
