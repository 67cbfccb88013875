/*
 * Modal dialog pieces: DialogOptions holds the dialog settings, and ViewDialog lays out the view
 * above a bottom bar with command buttons on the left and OK / Cancel on the right. Zoom gives an
 * element a scale transform that Ctrl with the wheel changes within 0.5 to 3.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Itenso.Windows.Input;

namespace OpenExpressApp.WPF
{
    public class DialogOptions
    {
        public DialogOptions()
        {
            // A scale of 1 means no zoom unless a caller sets one; the other options keep their
            // type defaults.
            ZoomScale = 1;
        }

        public double ZoomScale { get; set; }

        public bool AllowResize { get; set; }

        public string DialogTitle { get; set; }

        public bool HideOkCancelButtons { get; set; }

        public Size DialogSize { get; set; }

        public WindowState WindowState { get; set; }
    }

    /// <summary>
    /// The modal window of DialogWorkspace: the view, then command buttons and OK / Cancel. OK
    /// closes only when no ValidateDialog handler cancels.
    /// </summary>
    public class ViewDialog : Window
    {
        private readonly ContentControl _view = new ContentControl();
        private readonly StackPanel _commands = new StackPanel { Orientation = Orientation.Horizontal };
        private readonly StackPanel _buttonPanel = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };

        public ViewDialog()
        {
            // IsDefault makes Enter press OK.
            var ok = new Button { Content = "确定", IsDefault = true, Width = 75, Margin = new Thickness(4) };
            ok.Click += (sender, e) =>
            {
                // Each click gets new args, so a Cancel set earlier does not carry over.
                var args = new CancelEventArgs();
                // The handler is copied to a local so the null check and the call see the same
                // delegate.
                var handler = ValidateDialog;
                if (handler != null) handler(this, args);
                // Setting DialogResult closes a window opened with ShowDialog and makes that call
                // return true.
                if (!args.Cancel) DialogResult = true;
            };
            _buttonPanel.Children.Add(ok);
            // IsCancel makes Esc or a click close the dialog with no validation.
            _buttonPanel.Children.Add(new Button { Content = "取消", IsCancel = true, Width = 75, Margin = new Thickness(4) });

            var bottom = new DockPanel();
            DockPanel.SetDock(_commands, Dock.Left);
            bottom.Children.Add(_commands);
            bottom.Children.Add(_buttonPanel);
            var root = new DockPanel();
            DockPanel.SetDock(bottom, Dock.Bottom);
            // The bottom bar is added before the view so the view is the last child and fills the
            // rest.
            root.Children.Add(bottom);
            root.Children.Add(_view);
            Content = root;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        public event EventHandler<CancelEventArgs> ValidateDialog;

        public DependencyObject View
        {
            get { return _view.Content as DependencyObject; }
            set { _view.Content = value; }
        }

        /// <summary>
        /// Hiding this panel hides OK and Cancel together; the command buttons stay.
        /// </summary>
        public Visibility ButtonPanelVisibility
        {
            get { return _buttonPanel.Visibility; }
            set { _buttonPanel.Visibility = value; }
        }

        /// <summary>
        /// Adds a button for the command of this id, run on the view.
        /// </summary>
        public void AddCommand(string commandId)
        {
            // CommandParameter takes the view at this moment, so View must be set before commands
            // are added; a later View change does not reach these buttons.
            var button = new Button { CommandParameter = View, Margin = new Thickness(4) };
            ButtonCommand.SetCommand(button, CommandRepository.NewCommand(commandId));
            _commands.Children.Add(button);
        }
    }
}

namespace OpenExpressApp.WPF.Controls
{
    using System.Windows.Input;

    public static class Zoom
    {
        /// <summary>
        /// Scales the element, and lets Ctrl with the mouse wheel zoom it further.
        /// </summary>
        public static void EnableZoom(FrameworkElement element, double scale = 1)
        {
            // A null element is ignored.
            if (element == null) return;
            // The handler keeps changing this same transform, so the zoom accumulates.
            var transform = new ScaleTransform(scale, scale);
            element.LayoutTransform = transform;
            element.PreviewMouseWheel += (sender, e) =>
            {
                // Only Ctrl on its own zooms; Ctrl+Shift or a bare wheel scroll as usual.
                if (Keyboard.Modifiers != ModifierKeys.Control) return;
                // Each notch up multiplies by 1.1 and each notch down divides by it, clamped to
                // 0.5..3; 2.9 up gives 3.19, which is cut to 3. An initial scale outside that
                // range stays until the first wheel step.
                double next = Math.Max(0.5, Math.Min(3, transform.ScaleX * (e.Delta > 0 ? 1.1 : 1 / 1.1)));
                transform.ScaleX = transform.ScaleY = next;
                // Marking the event handled stops the wheel from also scrolling.
                e.Handled = true;
            };
        }
    }
}
