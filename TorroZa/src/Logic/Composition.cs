/*
 * Wraps one settable DINType value, which defaults to DINType.none when built without an argument.
 */
namespace TorroZa.Logic {
    internal class Composition {
        public DINType Type { get; set; }

        public Composition() {
            this.Type = DINType.none;
        }

        public Composition( DINType type ) {
            this.Type = type;
        }
    }
}
