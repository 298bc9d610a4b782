/*
 * Setter helper for view models: assigns a backing field and raises PropertyChanged only on a real
 * change, naming the calling property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace shortcut._ViewModels
{
    public static class NotifyPropertyChangedExtension
    {
        public static void MutateVerbose<TField>(
            this INotifyPropertyChanged instance,
            ref TField field,
            TField newValue,
            Action<PropertyChangedEventArgs> raise,
            [CallerMemberName] string propertyName = null
        )
        {
            // Uses the type's default equality; an equal value raises nothing, and a null raise is
            // skipped.
            if (EqualityComparer<TField>.Default.Equals(field, newValue)) return;
            field = newValue;
            raise?.Invoke(new PropertyChangedEventArgs(propertyName));
        }
    }
}
