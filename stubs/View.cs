// Stand-in for the host framework's UI helpers (Aurora.View): the theme, toasts written to
// standard output, and the property-changed base of view models.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Aurora.View
{
    public enum eMainTheme
    {
        White = 0,
        Dark,
    }

    public static class MainDef
    {
        public static eMainTheme MAIN_THEME = eMainTheme.White;
    }

    public static class MessageUtil
    {
        public static void ShowToast(string message, object owner = null) => Console.WriteLine($"[Toast] {message}");

        public static void ShowErrorToast(string message, object owner = null) => Console.WriteLine($"[ErrorToast] {message}");
    }

    public class NotifyPropertyChangedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }
}
