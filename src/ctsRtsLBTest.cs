/*
 * Defines an enabled radio test with no parameters that passes the shared engine handle to the
 * CTS/RTS loopback call and returns that call's result unchanged.
 */
namespace BlueTest3 {
	public class ctsRtsLBTest : radioTest {
		public ctsRtsLBTest() {
			Name = "CTS RTS LB";
			Id = 42;
			no_params = 0;
            enabled = true;
		}
		public override string getReport() {
			return "Radio Test CTS/RTS LB {0}";
		}
		public override int performTest() {
            return TestEngine.radiotestCtsRtsLb(Test.engine.truetest_handle);
		}

	}
}
