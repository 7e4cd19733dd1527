using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace CortexTools3.View
{
    /// <summary>
    /// An editable combo box whose list shows only the items that contain the typed text.
    /// </summary>
    public class AutoFilteredComboBox : ComboBox
    {
        public AutoFilteredComboBox()
        {
            IsEditable = true;
            IsTextSearchEnabled = false;
            AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler((sender, e) =>
            {
                Items.Filter = item => string.IsNullOrEmpty(Text) || (item?.ToString() ?? string.Empty).IndexOf(Text, System.StringComparison.OrdinalIgnoreCase) >= 0;
                IsDropDownOpen = IsKeyboardFocusWithin && !Items.IsEmpty;
            }));
        }
    }
}
