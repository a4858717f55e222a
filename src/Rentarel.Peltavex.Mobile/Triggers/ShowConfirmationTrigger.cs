using Xamarin.Forms;

namespace Rentarel.Peltavex.Mobile.Triggers
{
    public class ShowConfirmationTrigger : TriggerAction<VisualElement>
    {
        public bool Visible { get; set; }

        protected override void Invoke(VisualElement sender)
        {
            var frame = sender as Frame;
            var translationY = Visible ? 0 : 100;
            frame.TranslateTo(0, translationY, 300, Easing.CubicInOut);
        }
    }
}
