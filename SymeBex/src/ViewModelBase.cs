/*
 * Base view model over ObservableObject. Its Set helpers change a backing field only when the
 * value differs, raise PropertyChanging before the write and PropertyChanged after it, and return
 * whether the field changed. The oldValue and newValue parameters are passed along but never read
 * here, and broadcast only decides whether the expression overload computes the name.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace SymeBex
{
    public abstract class ViewModelBase : ObservableObject
    {
        public ViewModelBase()
            : base()
        {
        }

        protected virtual void RaisePropertyChanged<T>(
            string propertyName,
            T oldValue = default(T),
            T newValue = default(T),
            bool broadcast = false)
        {
            // A null or empty name throws ArgumentException before any event is raised.
            if (string.IsNullOrEmpty(propertyName))
                throw new ArgumentException(
                    "This method cannot be called with an empty string",
                    "propertyName");

            base.RaisePropertyChanged(propertyName);
        }


        protected virtual void RaisePropertyChanged<T>(
            Expression<Func<T>> propertyExpression,
            T oldValue,
            T newValue,
            bool broadcast)
        {
            // The handler is copied to a local first, so an unsubscribe between the check and the
            // call cannot leave it null.
            var handler = PropertyChangedHandler;
            if (handler != null || broadcast)
            {
                var propertyName = GetPropertyName(propertyExpression);
                if (handler != null)
                {
                    handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
                }
            }
        }
        protected bool Set<T>(
            Expression<Func<T>> propertyExpression,
            ref T field,
            T newValue,
            bool broadcast)
        {
            // Equality uses EqualityComparer<T>.Default, so values that are equal under Equals
            // raise nothing and return false. For reference types that do not override Equals,
            // this is a reference check.
            if (EqualityComparer<T>.Default.Equals(field, newValue))
            {
                return false;
            }

            // Raised before the write, so handlers still see the old value.
            this.RaisePropertyChanging(propertyExpression);

            var oldValue = field;
            field = newValue;

            this.RaisePropertyChanged(propertyExpression, oldValue, field, broadcast);

            return true;
        }

        protected bool Set<T>(
            string propertyName,
            ref T field,
            T newValue = default(T),
            bool broadcast = false)
        {
            if (EqualityComparer<T>.Default.Equals(field, newValue))
            {
                return false;
            }

            this.RaisePropertyChanging(propertyName);
            var oldValue = field;
            field = newValue;
            this.RaisePropertyChanged(propertyName, oldValue, field, broadcast);

            return true;
        }
    }
}
