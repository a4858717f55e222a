/*
 * Implements property change notification for view models: SetProperty stores a value and raises
 * PropertyChanged only when the value differs and passes optional validation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Rentarel.Peltavex.Mobile.ViewModels
{
    public class ObservableObject : INotifyPropertyChanged
    {
        /// <summary>
        /// Returns true only when the value was stored. validateValue receives the old and new
        /// values, onChanged runs before PropertyChanged is raised, and the property name defaults
        /// to the calling member.
        /// </summary>
        protected virtual bool SetProperty<T>(ref T backingStore, T value,
            [CallerMemberName] string propertyName = "",
            Action onChanged = null,
            Func<T, T, bool> validateValue = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            if (validateValue != null && !validateValue(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
