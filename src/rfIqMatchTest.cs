/*
 * Defines a disabled radio test with no parameters; its performTest returns -1 and makes no engine
 * call.
 */
namespace BlueTest3 {
    public class rfIqMatchTest : radioTest {
        public rfIqMatchTest() {
            Name = "RF IQ MATCH";
			Id = 15;
            no_params = 0;
			enabled = false;
        }
        public override string getReport() {
            return "Radio Test RF IQ MATCH {0}";
        }
        public override int performTest() {
            return -1;
        }

    }
}
