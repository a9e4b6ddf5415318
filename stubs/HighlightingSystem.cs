// Stand-in for the Highlighting System asset, a renderer effect that is not rebuilt here: no glow is drawn;
// the Highlighter keeps the colour it shows and whether the glow is steady.
namespace HighlightingSystem {
    public class Highlighter : UnityEngine.MonoBehaviour {
        public UnityEngine.Color color;
        public bool constant;

        public void On(UnityEngine.Color color) {
            this.color = color;
        }

        public void ConstantOn(UnityEngine.Color color) {
            this.color = color;
            constant = true;
        }

        public void ConstantOff() {
            constant = false;
        }
    }
}
