// Stand-in for Infragistics' XamDataGrid (Infragistics.Windows.DataPresenter), which is not served
// on NuGet. It draws nothing, but keeps the grid's state for the Matrix: the field layouts, one
// DataRecord per item of DataSource whose cells read and write the item's property named by their
// field, the active cell, the selection and the edit mode with its events.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Windows.DataPresenter.Events;

namespace Infragistics.Windows.DataPresenter
{
    public class XamDataGrid : Control
    {
        private IEnumerable dataSource;
        private Cell editCell;

        public XamDataGrid()
        {
            this.FieldLayouts = new ObservableCollection<FieldLayout>();
            this.Records = new RecordCollection();
            this.SelectedItems = new SelectedItemsHolder();
            this.SelectedItems.Cells.CollectionChanged += this.OnSelectionChanged;
            this.SelectedItems.Fields.CollectionChanged += this.OnSelectionChanged;
            this.SelectedItems.Records.CollectionChanged += this.OnSelectionChanged;
        }

        public event EventHandler<EditModeEndingEventArgs> EditModeEnding;
        public event EventHandler<EditModeEndedEventArgs> EditModeEnded;
        public event EventHandler<SelectedItemsChangedEventArgs> SelectedItemsChanged;

        public ObservableCollection<FieldLayout> FieldLayouts { get; }

        public FieldLayout DefaultFieldLayout
        {
            get { return this.FieldLayouts.Count > 0 ? this.FieldLayouts[0] : null; }
        }

        public FieldLayoutSettings FieldLayoutSettings { get; set; }

        public RecordCollection Records { get; private set; }

        public SelectedItemsHolder SelectedItems { get; private set; }

        public Cell ActiveCell { get; set; }

        /// <summary>
        /// Makes one DataRecord for each item, laid out by the default field layout.
        /// </summary>
        public IEnumerable DataSource
        {
            get { return this.dataSource; }
            // Records are built once, from the items present now and with the layout that is first
            // in FieldLayouts at this moment. A layout added later, or an item added to the source
            // later, changes no record. The grid, by contrast, follows INotifyCollectionChanged,
            // and by default it generates fields from the items' properties. Here the layout must
            // therefore be in FieldLayouts before DataSource is set.
            set
            {
                this.dataSource = value;
                this.ActiveCell = null;
                this.editCell = null;
                this.SelectedItems.Cells.Clear();
                this.Records.Clear();
                if (value != null)
                {
                    foreach (object item in value)
                    {
                        this.Records.Add(new DataRecord(this, this.Records.Count, item, this.DefaultFieldLayout));
                    }
                }
            }
        }

        internal bool IsInEditMode(Cell cell)
        {
            return this.editCell != null && this.editCell == cell;
        }

        public void ExecuteCommand(RoutedCommand command)
        {
            if (command == DataPresenterCommands.ClearAllSelected)
            {
                this.SelectedItems.Cells.Clear();
                this.SelectedItems.Fields.Clear();
                this.SelectedItems.Records.Clear();
            }
            else if (command == DataPresenterCommands.StartEditMode)
            {
                this.editCell = this.ActiveCell;
            }
            else if (command == DataPresenterCommands.EndEditModeAndCommitRecord && this.editCell != null)
            {
                EditModeEndingEventArgs ending = new EditModeEndingEventArgs(this.editCell);
                if (this.EditModeEnding != null)
                {
                    this.EditModeEnding(this, ending);
                }

                if (!ending.Cancel)
                {
                    Cell cell = this.editCell;
                    this.editCell = null;
                    if (this.EditModeEnded != null)
                    {
                        this.EditModeEnded(this, new EditModeEndedEventArgs(cell));
                    }
                }
            }
        }

        private void OnSelectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (this.SelectedItemsChanged != null)
            {
                this.SelectedItemsChanged(this, new SelectedItemsChangedEventArgs());
            }
        }
    }

    public static class DataPresenterCommands
    {
        public static readonly RoutedCommand ClearAllSelected = new RoutedCommand("ClearAllSelected", typeof(DataPresenterCommands));
        public static readonly RoutedCommand StartEditMode = new RoutedCommand("StartEditMode", typeof(DataPresenterCommands));
        public static readonly RoutedCommand EndEditModeAndCommitRecord = new RoutedCommand("EndEditModeAndCommitRecord", typeof(DataPresenterCommands));
    }

    public class SelectedItemsHolder
    {
        public SelectedItemsHolder()
        {
            this.Cells = new ObservableCollection<Cell>();
            this.Fields = new ObservableCollection<Field>();
            this.Records = new ObservableCollection<Record>();
        }

        public ObservableCollection<Cell> Cells { get; private set; }
        public ObservableCollection<Field> Fields { get; private set; }
        public ObservableCollection<Record> Records { get; private set; }
    }

    public class FieldLayoutSettings
    {
        public int MaxSelectedCells { get; set; }
    }

    public class FieldLayout
    {
        public FieldLayout()
        {
            this.Fields = new FieldCollection();
            this.FieldSettings = new FieldSettings();
        }

        public FieldCollection Fields { get; private set; }
        public FieldSettings FieldSettings { get; set; }
    }

    public class FieldCollection : Collection<Field>
    {
        protected override void InsertItem(int index, Field item)
        {
            item.Owner = this;
            base.InsertItem(index, item);
        }
    }

    public class Field
    {
        public Field()
        {
            this.Settings = new FieldSettings();
        }

        internal FieldCollection Owner { get; set; }

        /// <summary>
        /// The field's position in its layout; -1 outside one.
        /// </summary>
        public int Index
        {
            get { return this.Owner == null ? -1 : this.Owner.IndexOf(this); }
        }

        public string Name { get; set; }
        public object Label { get; set; }
        public string Format { get; set; }
        public Visibility Visibility { get; set; }
        public HorizontalAlignment HorizontalContentAlignment { get; set; }
        public VerticalAlignment VerticalContentAlignment { get; set; }
        public bool? AllowResize { get; set; }
        public Style CellValuePresenterStyle { get; set; }
        public FieldSettings Settings { get; set; }
    }

    public class FieldSettings
    {
        public Style CellValuePresenterStyle { get; set; }
        public Type EditAsType { get; set; }
        public Style EditorStyle { get; set; }
        public FieldLength Height { get; set; }
    }

    public struct FieldLength
    {
        public FieldLength(double value) : this()
        {
            this.Value = value;
        }

        public double Value { get; private set; }
    }

    public class RecordCollection : Collection<Record>
    {
    }

    public class Record
    {
        public Record(XamDataGrid grid, int index, FieldLayout fieldLayout)
        {
            this.Grid = grid;
            this.Index = index;
            this.FieldLayout = fieldLayout;
        }

        internal XamDataGrid Grid { get; private set; }
        public int Index { get; private set; }
        public FieldLayout FieldLayout { get; private set; }
    }

    public class DataRecord : Record
    {
        public DataRecord(XamDataGrid grid, int index, object dataItem, FieldLayout fieldLayout) : base(grid, index, fieldLayout)
        {
            this.DataItem = dataItem;
            this.Cells = new CellCollection(this);
        }

        public object DataItem { get; private set; }
        public CellCollection Cells { get; private set; }
    }

    /// <summary>
    /// The cells of a record, one for each field of its layout, in field order.
    /// </summary>
    public class CellCollection : System.Collections.Generic.IEnumerable<Cell>
    {
        private readonly System.Collections.Generic.Dictionary<Field, Cell> cells = new System.Collections.Generic.Dictionary<Field, Cell>();

        public CellCollection(DataRecord record)
        {
            this.Record = record;
        }

        public DataRecord Record { get; private set; }

        public int Count
        {
            get { return this.Record.FieldLayout.Fields.Count; }
        }

        public Cell this[int index]
        {
            get
            {
                Field field = this.Record.FieldLayout.Fields[index];
                Cell cell;
                if (!this.cells.TryGetValue(field, out cell))
                {
                    cell = new Cell(this.Record, field);
                    this.cells[field] = cell;
                }
                return cell;
            }
        }

        public System.Collections.Generic.IEnumerator<Cell> GetEnumerator()
        {
            for (int i = 0; i < this.Count; i++)
            {
                yield return this[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    public class Cell
    {
        public Cell(DataRecord record, Field field)
        {
            this.Record = record;
            this.Field = field;
        }

        public DataRecord Record { get; private set; }
        public Field Field { get; private set; }

        /// <summary>
        /// The bound item's property named by the field; a value set is converted to its type.
        /// </summary>
        public object Value
        {
            get
            {
                System.Reflection.PropertyInfo property = this.Record.DataItem.GetType().GetProperty(this.Field.Name);
                return property == null ? null : property.GetValue(this.Record.DataItem);
            }
            set
            {
                System.Reflection.PropertyInfo property = this.Record.DataItem.GetType().GetProperty(this.Field.Name);
                property.SetValue(this.Record.DataItem, Convert.ChangeType(value, property.PropertyType));
            }
        }

        public bool IsActive
        {
            get { return this.Record.Grid.ActiveCell == this; }
            set
            {
                if (value)
                {
                    this.Record.Grid.ActiveCell = this;
                }
                else if (this.IsActive)
                {
                    this.Record.Grid.ActiveCell = null;
                }
            }
        }

        public bool IsSelected
        {
            get { return this.Record.Grid.SelectedItems.Cells.Contains(this); }
            set
            {
                if (value && !this.IsSelected)
                {
                    this.Record.Grid.SelectedItems.Cells.Add(this);
                }
                else if (!value)
                {
                    this.Record.Grid.SelectedItems.Cells.Remove(this);
                }
            }
        }

        public bool IsInEditMode
        {
            get { return this.Record.Grid.IsInEditMode(this); }
        }
    }

    /// <summary>
    /// The element that shows a cell; here only the target of the Matrix's cell styles.
    /// </summary>
    public class CellValuePresenter : Control
    {
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register("IsActive", typeof(bool), typeof(CellValuePresenter));

        public bool IsActive
        {
            get { return (bool)this.GetValue(IsActiveProperty); }
            set { this.SetValue(IsActiveProperty, value); }
        }
    }
}
