/*
 * Trigger action that slides an element into view or 100 units down out of place.
 */
using Xamarin.Forms;

namespace Rentarel.Peltavex.Mobile.Triggers
{
    public class ShowConfirmationTrigger : TriggerAction<VisualElement>
    {
        public bool Visible { get; set; }

        protected override void Invoke(VisualElement sender)
        {
            var translationY = Visible ? 0 : 100;
            // The 300 ms slide is not awaited.
            sender.TranslateTo(0, translationY, 300, Easing.CubicInOut);
        }
    }
}
