/*
 * Holds four independent on/off display flags, each a plain read-write property over its own
 * backing field, all starting false, with no validation or change notification.
 */
namespace Seldevik.Babel
{
    public class DesignSceneSetting
    {
        private bool showPoint;
        private bool showNotch;
        private bool showGradingLines;
        private bool showGradingRule;

        public bool ShowPoint { get => showPoint; set => showPoint = value; }
        public bool ShowNotch { get => showNotch; set => showNotch = value; }
        public bool ShowGradingLines { get => showGradingLines; set => showGradingLines = value; }
        public bool ShowGradingRule { get => showGradingRule; set => showGradingRule = value; }
    }
}
