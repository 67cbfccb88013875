// Stand-in for Itenso.Windows.Input: binds a button to a command.
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Itenso.Windows.Input
{
    public static class ButtonCommand
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.RegisterAttached(
            "Command", typeof(ICommand), typeof(ButtonCommand), new PropertyMetadata(null, OnCommandChanged));

        public static ICommand GetCommand(ButtonBase button)
        {
            return (ICommand)button.GetValue(CommandProperty);
        }

        /// <summary>
        /// The button runs the command, is enabled as the command allows, and shows the command's
        /// text when it has no content of its own.
        /// </summary>
        public static void SetCommand(ButtonBase button, ICommand command)
        {
            button.SetValue(CommandProperty, command);
        }

        private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var button = (ButtonBase)d;
            var command = (ICommand)e.NewValue;
            button.Command = command;
            if (button.Content == null && command != null)
                button.Content = command.ToString();
        }
    }
}
