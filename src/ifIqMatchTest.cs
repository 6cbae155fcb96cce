/*
 * Defines a disabled radio test with no parameters whose performTest returns -1 without calling
 * the engine.
 */
namespace BlueTest3 {
    public class ifIqMatchTest : radioTest {
        public ifIqMatchTest() {
            Name = "IF IQ MATCH";
			Id = 16;
            no_params = 0;
			enabled = false;
        }
        public override string getReport() {
            return "Radio Test IF IQ MATCH {0}";
        }

        public override int performTest() {
			return -1;
        }
    }
}
