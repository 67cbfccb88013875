using System;
using System.Runtime.Remoting.Messaging;
using System.Windows;
using OpenExpressApp.Module;
using OpenExpressApp.WPF.Controls;
using OpenExpressApp.Module.WPF;
using AutoUI;

namespace OpenExpressApp.WPF
{
    public static class DialogWorkspace
    {
        /// <summary>
        /// Tracks the innermost open dialog. When a nested dialog returns, the outer one is tracked
        /// again.
        /// </summary>
        private static ViewDialog _currentDialog = null;

        /// <summary>
        /// Show a view as a modal dialog.
        /// </summary>
        /// <param name="view">The view to display.</param>
        /// <returns>DialogResult</returns>
        public static bool? ShowView(object view)
        {
            return ShowView(view, null);
        }

        /// <summary>
        /// Show a view as a modal dialog.
        /// </summary>
        /// <param name="view">The view to display.</param>
        /// <param name="validationAction">The view's validation delegate. If it returns false, the dialog will not be closed when OK is hit.</param>
        public static bool? ShowView(object view, Func<bool> validationAction)
        {
            return ShowView(view, null, validationAction);
        }

        public static bool? ShowView(object view, DialogOptions options, Func<bool> validationAction)
        {
            return ShowView(view, options, validationAction, null);
        }

        public static bool? ShowView(object view, DialogOptions options, Func<bool> validationAction, string[] commandNames)
        {
            var dialog = new ViewDialog();
            dialog.View = view as DependencyObject;

            if (null != commandNames)
            {
                foreach (var name in commandNames)
                {
                    dialog.AddCommand(name);
                }
            }

            dialog.ShowInTaskbar = true;

            if (options != null)
            {
                Zoom.EnableZoom(view as FrameworkElement, options.ZoomScale);

                dialog.ResizeMode = options.AllowResize ? ResizeMode.CanResize : ResizeMode.NoResize;
                // A missing title shows as an empty caption.
                dialog.Title = options.DialogTitle ?? "";
                if (options.HideOkCancelButtons)
                {
                    dialog.ButtonPanelVisibility = Visibility.Collapsed;
                }
                // The given size is used only when both width and height are positive. Otherwise
                // the dialog opens at 800 by 600.
                if (options.DialogSize.Width > 0 && options.DialogSize.Height > 0)
                {
                    dialog.Width = options.DialogSize.Width;
                    dialog.Height = options.DialogSize.Height;
                }
                else
                {
                    dialog.Width = 800;
                    dialog.Height = 600;
                }

                // Manual sizing keeps the width and height set above from being overridden by the
                // content size.
                dialog.SizeToContent = SizeToContent.Manual;
                dialog.WindowState = options.WindowState;
            }
            else Zoom.EnableZoom(view as FrameworkElement);

            dialog.ValidateDialog += (sender, e) =>
            {
                // Without a validation delegate OK always closes. A delegate that returns false
                // keeps the dialog open.
                e.Cancel = false;
                if (validationAction != null)
                {
                    e.Cancel = !validationAction();
                }
            };
            var outerDialog = _currentDialog;
            _currentDialog = dialog;
            // ShowDialog blocks until the dialog closes, so the dialog can be closed from
            // elsewhere only during this call.
            var result = dialog.ShowDialog();
            _currentDialog = outerDialog;
            return result;
        }

        /// <summary>
        /// Closes the most recently opened dialog, if there is one.
        /// </summary>
        public static void CloseActiveWorkspace()
        {
            if (_currentDialog != null)
            {
                _currentDialog.DialogResult = null;
                _currentDialog.Close();
            }
        }
    }
}
