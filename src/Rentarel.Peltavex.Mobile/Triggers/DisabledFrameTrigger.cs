using Xamarin.Forms;

namespace Rentarel.Peltavex.Mobile.Triggers
{
    public class DisabledFrameTrigger : TriggerAction<VisualElement>
    {
        public bool Disabled { get; set; }

        protected override void Invoke(VisualElement sender)
        {
            var frame = sender as Frame;
            var disabled = Disabled ? 0.3 : 1;           
            frame.FadeTo(disabled, 300, Easing.SinOut);
        }
    }
}
