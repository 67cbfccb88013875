using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Itenso.Windows.Input;
using OpenExpressApp.Command;
using OpenExpressApp.MetaAttribute;
using OpenExpressApp.Module.WPF;
using OpenExpressApp.Types;
using OpenExpressApp.WPF.Command;

namespace OpenExpressApp.WPF.Command
{
    /// <summary>
    /// A command of the WPF part, run by a CommandAdapter on the parameter its button gives.
    /// </summary>
    public abstract class WPFCommand : CommandBase
    {
        internal abstract Type ParameterType { get; }

        internal abstract bool CanRun(object parameter);

        internal abstract void Run(object parameter);
    }

    /// <summary>
    /// A command that runs on a parameter of type T: a view, or a property editor.
    /// </summary>
    public abstract class WPFCommand<T> : WPFCommand where T : class
    {
        public abstract bool CanExecute(T parameter);

        public abstract void Execute(T parameter);

        internal override Type ParameterType
        {
            get { return typeof(T); }
        }

        internal override bool CanRun(object parameter)
        {
            var typed = parameter as T;
            return typed != null && CanExecute(typed);
        }

        internal override void Run(object parameter)
        {
            Execute((T)parameter);
        }
    }

    public abstract class WPFViewCommand : WPFCommand<ObjectView>
    {
    }

    public abstract class WPFListViewCommand : WPFCommand<ListObjectView>
    {
    }

    /// <summary>
    /// The ICommand that a button binds to; a failing command shows its error.
    /// </summary>
    public class CommandAdapter : ICommand
    {
        public CommandAdapter(WPFCommand command)
        {
            Command = command;
        }

        public WPFCommand Command { get; private set; }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return Command.CanRun(parameter);
        }

        public void Execute(object parameter)
        {
            try
            {
                Command.Run(parameter);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, Command.Label);
            }
            CommandManager.InvalidateRequerySuggested();
        }

        public override string ToString()
        {
            return Command.Label;
        }
    }
}

namespace OpenExpressApp.WPF
{
    /// <summary>
    /// The commands by id: this assembly's own, and those each module registers.
    /// </summary>
    public static class CommandRepository
    {
        private static readonly Dictionary<string, Type> _commands = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        static CommandRepository()
        {
            Register(typeof(CommandRepository).Assembly);
        }

        /// <summary>
        /// Registers the assembly's [Command] classes.
        /// </summary>
        public static void Register(Assembly assembly)
        {
            foreach (var type in assembly.GetTypes().Where(t => typeof(WPFCommand).IsAssignableFrom(t) && !t.IsAbstract))
            {
                var attribute = type.GetSingleAttribute<CommandAttribute>();
                if (attribute != null) _commands[attribute.Id] = type;
            }
        }

        public static CommandAdapter NewCommand(string id)
        {
            return new CommandAdapter((WPFCommand)Activator.CreateInstance(_commands[id]));
        }

        /// <summary>
        /// Adds a button for each command of the toolbar type whose target type fits the view's
        /// type (no target: every type) and whose parameter is such a view.
        /// </summary>
        public static void FillToolBar(ToolBar toolBar, ObjectView view, ToolbarType toolbarType)
        {
            foreach (var type in _commands.Values)
            {
                var attribute = type.GetSingleAttribute<CommandAttribute>();
                var command = NewCommand(attribute.Id);
                if (attribute.ToolbarType != toolbarType || !command.Command.ParameterType.IsInstanceOfType(view)) continue;
                if (attribute.TargetObjectType != null && !attribute.TargetObjectType.IsAssignableFrom(view.BOType)) continue;
                var button = new Button { CommandParameter = view, ToolTip = attribute.ToolTip };
                ButtonCommand.SetCommand(button, command);
                toolBar.Items.Add(button);
            }
        }
    }
}
