/*
 * Defines a disabled radio test with no parameters whose performTest returns -1 without any engine
 * call.
 */
namespace BlueTest3 {
    public class readLutTest : radioTest {
        public readLutTest() {
            Name = "READ LUT";
			Id = 18;
            no_params = 0;
			enabled = false;
        }
        public override string getReport() {
            return "Radio Test READ LUT {0}";
        }
        public override int performTest() {
            return -1;
        }

    }
}
