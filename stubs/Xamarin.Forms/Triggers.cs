// Stand-in for Xamarin.Forms (not served here): multi-triggers on binding conditions, their actions and animations.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public abstract class TriggerBase : BindableObject
    {
        public IList<TriggerAction> EnterActions { get; } = new List<TriggerAction>();
        public IList<TriggerAction> ExitActions { get; } = new List<TriggerAction>();
    }

    public abstract class TriggerAction
    {
        internal abstract void Run(BindableObject sender);
    }

    public abstract class TriggerAction<T> : TriggerAction where T : BindableObject
    {
        protected abstract void Invoke(T sender);

        internal override void Run(BindableObject sender) => Invoke((T)sender);
    }

    public abstract class Condition { }

    public sealed class BindingCondition : Condition
    {
        public BindingBase Binding { get; set; }
        public object Value { get; set; }
        internal bool IsMet { get; set; }
    }

    public sealed class MultiTrigger : TriggerBase
    {
        bool active;

        public IList<Condition> Conditions { get; } = new List<Condition>();

        // Binds each condition to the context of the element the trigger is on.
        internal override void OnBindingContextChanged()
        {
            // Each condition must be a BindingCondition, or this cast throws; Xamarin.Forms also
            // takes a PropertyCondition.
            foreach (BindingCondition condition in Conditions)
                ((Binding)condition.Binding).Apply(BindingContext, value =>
                {
                    // Compares both values as invariant strings, ignoring case. Xamarin.Forms
                    // instead converts the condition's value to the bound value's type and
                    // compares with Equals.
                    condition.IsMet = string.Equals(Convert.ToString(value, CultureInfo.InvariantCulture),
                        Convert.ToString(condition.Value, CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
                    Evaluate();
                });
        }

        // EnterActions run when all conditions come to hold, ExitActions when they stop holding.
        void Evaluate()
        {
            var all = Conditions.Cast<BindingCondition>().All(c => c.IsMet);
            if (all == active) return;
            active = all;
            foreach (var action in all ? EnterActions : ExitActions) action.Run(inheritedFrom);
        }
    }

    public class Easing
    {
        public static readonly Easing SinOut = new Easing(), CubicOut = new Easing(), CubicInOut = new Easing();
    }

    // With no renderer, an animation sets its end value at once.
    public static class ViewExtensions
    {
        public static Task<bool> FadeTo(this VisualElement view, double opacity, uint length = 250, Easing easing = null)
        {
            view.Opacity = opacity;
            return Task.FromResult(false);
        }

        public static Task<bool> TranslateTo(this VisualElement view, double x, double y, uint length = 250, Easing easing = null)
        {
            view.TranslationX = x;
            view.TranslationY = y;
            return Task.FromResult(false);
        }
    }
}
