/*
 * Converts between the checked state of WPF toggle buttons and menu items and
 * ConditionControlStatus, in both directions. The getters return Pressed when the control is
 * checked and Release otherwise. The setters write the status back as a checked state, so a status
 * read from one control can be applied to another.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace PbAreas
{
    public static class MessagerHelper
    {
        // Getter
        public static ConditionControlStatus GetToggleButtonStatus(ToggleButton tButton)
        {
            ConditionControlStatus status = ConditionControlStatus.Release;

            // A null (indeterminate) IsChecked makes .Value throw instead of yielding Release.
            if (tButton.IsChecked.Value)
            {
                status = ConditionControlStatus.Pressed;
            }

            return status;
        }

        public static ConditionControlStatus GetMenuItemStatus(MenuItem menuItem)
        {
            ConditionControlStatus status = ConditionControlStatus.Release;

            if (menuItem.IsChecked)
            {
                status = ConditionControlStatus.Pressed;
            }

            return status;
        }

        // Setter
        public static void ChangeToggleButtonStatus(ToggleButton tButton, ConditionControlStatus status)
        {
            switch (status)
            {
                case ConditionControlStatus.Pressed:
                    tButton.IsChecked = true;
                    break;
                case ConditionControlStatus.Release:
                    tButton.IsChecked = false;
                    break;
                // Any status other than Pressed or Release leaves the button's checked state
                // unchanged.
                default:
                    break;
            }
        }

        public static void ChangeMenuStatus(MenuItem menuItem, ConditionControlStatus status)
        {
            switch (status)
            {
                case ConditionControlStatus.Pressed:
                    menuItem.IsChecked = true;
                    break;
                case ConditionControlStatus.Release:
                    menuItem.IsChecked = false;
                    break;
                // Other status values leave the menu item as it is.
                default:
                    break;
            }
        }
    }
}
