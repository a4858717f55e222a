/*
 * Trigger action that slides an element and fades it together, to show or hide it.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Rentarel.Peltavex.Mobile.Triggers
{
    public class ShowBallonTrigger : TriggerAction<VisualElement>
    {
        public bool Visible { get; set; }

        protected override async void Invoke(VisualElement sender)
        {
            // Hidden means 20 units up and transparent. Visible means back at its own position and
            // opaque.
            var translationY = Visible ? 0 : -20;
            var opacity = Visible ? 1 : 0;
            // Both 300 ms animations run in parallel, and the method awaits until both have
            // finished.
            await Task.WhenAll(
                    sender.TranslateTo(0, translationY, 300, Easing.CubicOut),
                    sender.FadeTo(opacity, 300, Easing.CubicOut));
        }
    }
}
