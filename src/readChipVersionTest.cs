/*
 * Returns whatever the engine's getChipVersion gives as this enabled test's result; getReport
 * returns an empty string, unlike the radio tests' {0} templates.
 */
namespace BlueTest3 {
    public class readChipVersionTest : Test {
        public readChipVersionTest() {
            Name = "Read chip version";
            Id = 53;
            no_params = 0;
			enabled = true;
        }

        public override string getReport() {
            return "";
        }

        public override int performTest() {
            return Test.engine.getChipVersion();
        }
    }
}
