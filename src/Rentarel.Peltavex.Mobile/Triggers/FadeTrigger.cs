/*
 * Trigger action that fades an element in or out and controls whether it takes touches.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Rentarel.Peltavex.Mobile.Triggers
{
    public class FadeTrigger : TriggerAction<VisualElement>
    {
        public bool Show { get; set; }

        protected override async void Invoke(VisualElement sender)
        {
            if (Show)
            {
                // Showing waits 300 ms before the fade starts, while hiding starts at once.
                await Task.Delay(300);
            }
            await sender.FadeTo(Show ? 1 : 0, 250, Easing.SinOut);
            // This is set only after the fade ends, so a hidden element stops blocking input once
            // it is invisible.
            sender.InputTransparent = !Show;
        }
    }
}
