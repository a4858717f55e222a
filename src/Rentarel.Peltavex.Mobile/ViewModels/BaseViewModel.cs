/*
 * Base view model with a Title and an IsBusy flag; both setters go through SetProperty, so bound
 * views are notified only when the value actually changes.
 */
using Xamarin.Forms;

namespace Rentarel.Peltavex.Mobile.ViewModels
{
    public class BaseViewModel : ObservableObject
    {
        public BaseViewModel()
        {
        }

        string title = string.Empty;
        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        bool isBusy;
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }
    }
}
