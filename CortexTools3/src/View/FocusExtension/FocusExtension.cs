using System;
using System.Windows;

namespace CortexTools3.View.FocusExtension
{
    public static class FocusExtension
    {
        /// <summary>
        /// Property for focusing on field.
        /// </summary>
        public static readonly DependencyProperty IsFocusedProperty =
            DependencyProperty.RegisterAttached("IsFocused", typeof(Boolean), typeof(FocusExtension),
            new UIPropertyMetadata(false, OnIsFocusedPropertyChanged));

        /// <summary>
        /// Used to get the state if object is focused.
        /// </summary>
        /// <param name="obj">Said object to examine.</param>
        /// <returns>Boolean value detailing if the object is or is not focused by default.</returns>
        public static Boolean GetIsFocused(DependencyObject obj)
        {
            return (Boolean)obj.GetValue(IsFocusedProperty);
        }

        /// <summary>
        /// Used to set if the object is focused by default.
        /// </summary>
        /// <param name="obj">The object to target.</param>
        /// <param name="value">Boolean value.</param>
        public static void SetIsFocused(DependencyObject obj, Boolean value)
        {
            obj.SetValue(IsFocusedProperty, value);
        }


        /// <summary>
        /// Used to force focus on an object.
        /// </summary>
        private static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The cast throws InvalidCastException when the property is attached to a
            // DependencyObject that is not a UIElement.
            var uie = (UIElement)d;
            // Only a change to true acts; false never removes focus. The callback fires only on a
            // change, so the value must go back to false before another true refocuses.
            if ((Boolean)e.NewValue)
            { 
                uie.Focus();
            }
        }
    }
}
