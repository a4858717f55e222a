using System.Threading.Tasks;
using Xamarin.Forms;

namespace Rentarel.Peltavex.Mobile.Triggers
{
    public class ShowBallonTrigger : TriggerAction<VisualElement>
    {
        public bool Visible { get; set; }

        protected override async void Invoke(VisualElement sender)
        {
            var content = (StackLayout)sender;
            var translationY = Visible ? 0 : -20;
            var opacity = Visible ? 1 : 0;
            await Task.WhenAll(
                    content.TranslateTo(0, translationY, 300, Easing.CubicOut),
                    content.FadeTo(opacity, 300, Easing.CubicOut));
        }
    }
}
