// Stand-in for the ObjectListView library (BrightIdeasSoftware), which is not served here.
// A small working replacement on a plain ListView, with only the members this program calls:
// objects in, one row each, selection and a cell tool-tip getter out.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public class OLVColumn : ColumnHeader
    {
        public string AspectName { get; set; }

        public System.Func<object, object> AspectGetter { get; set; }

        internal string GetText(object model)
        {
            // Only a single property or field name is looked up here, while ObjectListView also
            // follows dotted names.
            object value = AspectGetter != null ? AspectGetter(model)
                : AspectName == null ? model
                : model.GetType().GetProperty(AspectName)?.GetValue(model) ?? model.GetType().GetField(AspectName)?.GetValue(model);
            return value?.ToString() ?? string.Empty;
        }
    }

    public class ObjectListView : ListView
    {
        public ObjectListView()
        {
            View = View.Details;
            FullRowSelect = true;
            ShowItemToolTips = true;
        }

        public ToolTip CellToolTip { get; } = new ToolTip();

        internal System.Func<OLVColumn, object, string> ToolTipGetter;

        public IList SelectedObjects => SelectedItems.Cast<ListViewItem>().Select(i => i.Tag).ToList();

        public object SelectedObject => SelectedItems.Count == 0 ? null : SelectedItems[0].Tag;

        public void SetObjects(IEnumerable objects)
        {
            BeginUpdate();
            Items.Clear();
            foreach (object model in objects)
            {
                string[] cells = Columns.OfType<OLVColumn>().Select(c => c.GetText(model)).ToArray();
                var item = new ListViewItem(cells.Length == 0 ? new[] { model.ToString() } : cells) { Tag = model };
                if (ToolTipGetter != null && Columns.Count > 0)
                {
                    // The tool tip is set once per row, from the first column, when objects are
                    // loaded, unlike ObjectListView, which asks its getter for each cell on hover.
                    item.ToolTipText = ToolTipGetter((OLVColumn)Columns[0], model);
                }
                Items.Add(item);
            }
            EndUpdate();
        }

        public void ClearObjects() => Items.Clear();
    }

    public delegate string TypedCellToolTipGetterDelegate<T>(OLVColumn column, T model);

    public class TypedObjectListView<T> where T : class
    {
        private readonly ObjectListView list;

        public TypedObjectListView(ObjectListView list)
        {
            this.list = list;
        }

        public TypedCellToolTipGetterDelegate<T> CellToolTipGetter
        {
            set { list.ToolTipGetter = value == null ? null : (c, m) => value(c, (T)m); }
        }

        public T SelectedObject => (T)list.SelectedObject;

        public IList<T> SelectedObjects => list.SelectedObjects.Cast<T>().ToList();
    }
}
