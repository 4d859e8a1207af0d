// Stand-in for ToastNotifications.Events.AllowedSourcesInputEventHandler: a key press inside the toast window reaches
// only elements within a display part of an allowed type; others are marked handled.
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace ToastNotifications.Events
{
    public class AllowedSourcesInputEventHandler
    {
        private readonly Type[] _allowedSources;

        public AllowedSourcesInputEventHandler(Type[] allowedSources)
        {
            _allowedSources = allowedSources;
        }

        internal void Handle(KeyEventArgs e)
        {
            for (var element = e.OriginalSource as DependencyObject; element is Visual; element = VisualTreeHelper.GetParent(element))
            {
                if (Array.IndexOf(_allowedSources, element.GetType()) >= 0) return;
            }
            e.Handled = true;
        }
    }
}
