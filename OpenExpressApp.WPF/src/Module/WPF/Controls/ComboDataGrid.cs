/*
 * A WPF combo box whose drop-down hosts a read-only list view built for the edited property's
 * lookup type, with an extra button beside it and a delayed autocomplete. Typing sets a key flag
 * in PreviewKeyDown, and each TextChanged then restarts a timer; when it fires, the work moves to
 * the dispatcher, opens the drop-down and raises PatternChanged so a subscriber can supply new
 * items. Selection is kept in step both ways: picking a row in the list view sets the combo's
 * selection and closes the drop-down, while setting SelectedItem or ItemsSource pushes into the
 * list view with its selection handler detached so the change does not echo back. OnApplyTemplate
 * wires the parts, so the template must supply both named panels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;

using OpenExpressApp.Editors;
using OpenExpressApp.Library;
using OpenExpressApp.Types;
using OpenExpressApp.WPF.Command;
using Itenso.Windows.Input;
using System.Timers;
using System.Windows.Input;
using OpenExpressApp.WPF;
using System.Windows;

namespace OpenExpressApp.Module.WPF.Controls
{
    [TemplatePart(Name = "PART_DropDownPanel", Type = typeof(DockPanel))]
    [TemplatePart(Name = "PART_ButtonPanel", Type = typeof(DockPanel))]
    public class ComboDataGrid : ComboBox
    {
        /// <summary>
        /// Passes the typed text to PatternChanged subscribers; a subscriber fills DataSource,
        /// which the control then uses as its ItemsSource.
        /// </summary>
        public class AutoCompleteArgs : EventArgs
        {
            private string _pattern;
            private IEnumerable _dataSource;

            public string Pattern
            {
                get
                {
                    return this._pattern;
                }
            }

            public IEnumerable DataSource
            {
                get
                {
                    return this._dataSource;
                }
                set
                {
                    this._dataSource = value;
                }
            }

            public AutoCompleteArgs(string Pattern)
            {
                this._pattern = Pattern;
            }
        }

        #region Fields

        /// <summary>
        /// Delay in milliseconds between the last typed text change and the autocomplete query.
        /// </summary>
        private const int DEFAULT_DELAY = 800;

        PropertyEditor _propertyEditor;
        IListObjectView _listObjectView;

        /// <summary>
        /// Created only outside design mode.
        /// </summary>
        System.Timers.Timer _interval;

        public event EventHandler<AutoCompleteArgs> PatternChanged;

        /// <summary>
        /// Set on a key press so TextChanged can tell typing from text set in code; cleared when
        /// the timer fires or focus is lost, which keeps the Text assignments there from restarting
        /// the timer.
        /// </summary>
        bool _isKeyEvent;
        #endregion

        #region Constructors
        static ComboDataGrid()
        {
            // Makes the control look up a default style keyed on ComboDataGrid rather than
            // ComboBox.
            DefaultStyleKeyProperty.OverrideMetadata(
               typeof(ComboDataGrid),
               new FrameworkPropertyMetadata(typeof(ComboDataGrid)));
        }

        public ComboDataGrid(PropertyEditor propertyEditor)
        {
            if (propertyEditor == null)
                throw new ArgumentNullException("propertyEditor");

            this._propertyEditor = propertyEditor;

            // The list view is created for the type named by the property's LookupAttribute.
            Type type = propertyEditor.PropertyInfo.LookupAttribute.LookupType;
            this._listObjectView = ViewFactory.Instance.CreateListView(type);
            ((IObjectView)this._listObjectView).RegionType = RegionType.CompareEditor;
            ((ISelectionContext)this._listObjectView).SelectedItemChanged += new EventHandler<SelectedItemChangedEventArgs>(_listObjectView_SelectedItemChanged);
            _listObjectView.IsReadOnly = true;

            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // AutoReset is true, but the Elapsed handler stops the timer, so each start yields
                // one query.
                this._interval = new System.Timers.Timer(DEFAULT_DELAY);
                this._interval.AutoReset = true;
                this._interval.Elapsed += new ElapsedEventHandler(_interval_Elapsed);
            }
        }

        public string SelectedText
        {
            get
            {
                // Reads the property named by DisplayMemberPath through reflection on the selected
                // item's runtime type; with DisplayMemberPath "Name" it returns the item's Name as
                // a string.
                if (this.SelectedIndex == -1)
                {
                    return string.Empty;
                }
                else
                    return SelectedItem.GetType().GetProperty(this.DisplayMemberPath).GetValue(SelectedItem, null).ToString();
            }
        }

        /// <summary>
        /// Hides ComboBox.SelectedItem so that setting it through this type also moves the list
        /// view's current object; the handler is detached around that step so it does not write
        /// back and close the drop-down.
        /// </summary>
        public new object SelectedItem
        {
            get
            {
                return base.SelectedItem;
            }
            set
            {
                if (base.SelectedItem != value)
                {
                    base.SelectedItem = value;
                    ((ISelectionContext)this._listObjectView).SelectedItemChanged -= new EventHandler<SelectedItemChangedEventArgs>(_listObjectView_SelectedItemChanged);
                    ((ICurrentObjectContext)this._listObjectView).CurrentObject = base.SelectedItem;
                    ((ISelectionContext)this._listObjectView).SelectedItemChanged += new EventHandler<SelectedItemChangedEventArgs>(_listObjectView_SelectedItemChanged);
                }
            }
        }

        private TextBox EditableTextBox
        {
            get
            {
                // Null until the template is applied or when the template lacks this part.
                return GetTemplateChild("PART_EditableTextBox") as TextBox;
            }
        }
        #endregion

        #region Public Methods
        ///<summary>
        ///This method is invoked when the application invokes <see cref="M:System.Windows.Controls.Control.OnApplyTemplate"></see>. 
        ///</summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            CreateButtons();
            CreateTextBox();
            CreateDataGrid();
        }

        private void CreateButtons()
        {
            // Adds a button docked right whose command comes from the repository by a fixed id,
            // with the property editor as its parameter.
            Panel panel = Template.FindName("PART_ButtonPanel", this) as Panel;

            System.Windows.Controls.Button buttonNew = new System.Windows.Controls.Button();
            buttonNew.SetValue(DockPanel.DockProperty, Dock.Right);
            buttonNew.CommandParameter = this._propertyEditor;
            CommandAdapter commandAdapter = CommandRepository.NewCommand("AB9A2A9F-7320-4752-A946-C5947112CB89");
            ButtonCommand.SetCommand(buttonNew, commandAdapter);
            panel.Children.Add(buttonNew);
        }

        private void CreateTextBox()
        {
            TextBox textBox = this.EditableTextBox;
            // Without an editable text box no handlers are attached, so autocomplete never starts.
            if (textBox != null)
            {
                textBox.PreviewKeyDown += new KeyEventHandler(EditableTextBox_PreviewKeyDown);
                textBox.TextChanged += new TextChangedEventHandler(EditableTextBox_TextChanged);
            }
        }

        private void CreateDataGrid()
        {
            Panel panel = Template.FindName("PART_DropDownPanel", this) as Panel;

            // Hosts the list view's own control inside the drop-down panel.
            FrameworkElement dataGrid = ((IControlWrapper)this._listObjectView).Control as FrameworkElement;
            panel.Children.Add(dataGrid);
        }

        public void BindData(object rootPid)
        {
            // Forwards the root id only when the list view shows a tree; otherwise nothing is
            // rebound.
            if (this._listObjectView.IsShowingTree)
            {
                this._listObjectView.BindData(rootPid);
            }
        }

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            // The new source goes to the list view as its data, and a source that is not an IList
            // gives it null; the handler is detached so rebinding does not count as a user
            // selection.
            base.OnItemsSourceChanged(oldValue, newValue);

            ((ISelectionContext)this._listObjectView).SelectedItemChanged -= new EventHandler<SelectedItemChangedEventArgs>(_listObjectView_SelectedItemChanged);
            ((IDataContext)this._listObjectView).Data = newValue as IList;
            ((ISelectionContext)this._listObjectView).SelectedItemChanged += new EventHandler<SelectedItemChangedEventArgs>(_listObjectView_SelectedItemChanged);
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);

            // Restores the selected item's display text, dropping partial typing, and moves the
            // caret to the start; the empty catch covers a missing text box.
            _isKeyEvent = false;
            if (SelectedIndex >= 0)
            {
                Text = SelectedText;
            }
            _interval.Stop();
            try
            {
                EditableTextBox.CaretIndex = 0;
            }
            catch
            { }
        }
        #endregion

        #region Private Methods
        private void _listObjectView_SelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            // Sets base.SelectedItem directly, bypassing the override, so the list view is not
            // updated again.
            base.SelectedItem = e.NewItem;
            this.IsDropDownOpen = false;
            _interval.Stop();
        }

        void _interval_Elapsed(object sender, ElapsedEventArgs e)
        {
            _isKeyEvent = false;
            _interval.Stop();

            // Elapsed runs off the UI thread, so the UI work is queued to the dispatcher at
            // ApplicationIdle priority.
            this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    this.IsDropDownOpen = true;

                    if (PatternChanged != null)
                    {
                        ComboDataGrid.AutoCompleteArgs autoCompleteArgs = new AutoCompleteArgs(this.Text);
                        PatternChanged(this, autoCompleteArgs);

                        // Whatever the subscriber left in DataSource becomes ItemsSource, even
                        // null; the caret goes after the pattern, so for "abc" it lands at index
                        // 3.
                        this.ItemsSource = autoCompleteArgs.DataSource;
                        Text = autoCompleteArgs.Pattern;
                        EditableTextBox.CaretIndex = autoCompleteArgs.Pattern.Length;
                    }
                }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
        }

        void EditableTextBox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            _isKeyEvent = true;
        }

        void EditableTextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (_isKeyEvent)
            {
                // Stopping and starting restarts the countdown, so the query fires only once
                // typing has paused for the full delay.
                _interval.Stop();
                _interval.Start();
            }
        }
        #endregion
    }
}
