/*
 * Trigger action that dims an element to 0.3 opacity when Disabled is set, and restores full
 * opacity otherwise.
 */
using Xamarin.Forms;

namespace Rentarel.Peltavex.Mobile.Triggers
{
    public class DisabledFrameTrigger : TriggerAction<VisualElement>
    {
        public bool Disabled { get; set; }

        protected override void Invoke(VisualElement sender)
        {
            var opacity = Disabled ? 0.3 : 1;
            // The 300 ms fade is started but not awaited.
            sender.FadeTo(opacity, 300, Easing.SinOut);
        }
    }
}
