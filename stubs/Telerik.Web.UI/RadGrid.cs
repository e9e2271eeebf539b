// Grid stand-in: a plain table bound through NeedDataSource, with a command item, a header, a filter row
// built by the columns, the rows of the current page and a pager, rebuilt from view state on postbacks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public delegate void GridCommandEventHandler(object sender, GridCommandEventArgs e);

    public delegate void GridNeedDataSourceEventHandler(object sender, GridNeedDataSourceEventArgs e);

    public class GridNeedDataSourceEventArgs : EventArgs
    {
    }

    public class GridCommandEventArgs : CommandEventArgs
    {
        public GridCommandEventArgs(GridItem item, CommandEventArgs e) : base(e)
        {
            Item = item;
        }

        public GridItem Item { get; private set; }

        /// <summary>Keeps the grid from running its own handling of the command (paging, filtering).</summary>
        public bool Canceled { get; set; }
    }

    /// <summary>The columns, data keys and command item template, declared as the grid's MasterTableView.</summary>
    [ParseChildren(true)]
    public class GridTableView
    {
        private readonly List<GridTemplateColumn> columns = new List<GridTemplateColumn>();

        [TypeConverter(typeof(StringArrayConverter))]
        public string[] DataKeyNames { get; set; } = new string[0];

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public List<GridTemplateColumn> Columns { get { return columns; } }

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridItem))]
        public ITemplate CommandItemTemplate { get; set; }
    }

    [ParseChildren(true), PersistChildren(false)]
    public class RadGrid : WebControl, INamingContainer
    {
        private readonly GridTableView masterTableView = new GridTableView();

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridTableView MasterTableView { get { return masterTableView; } }

        public bool AllowPaging { get; set; }

        public int PageSize { get; set; } = 10;

        public bool AllowFilteringByColumn { get; set; }

        public object DataSource { get; set; }

        public event GridCommandEventHandler ItemCommand;

        public event GridNeedDataSourceEventHandler NeedDataSource;

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Table; } }

        private List<GridTemplateColumn> Columns { get { return masterTableView.Columns; } }

        private int CurrentPageIndex
        {
            get { object o = ViewState["Page"]; return o == null ? 0 : (int)o; }
            set { ViewState["Page"] = value; }
        }

        /// <summary>Asks for the data again through NeedDataSource and rebuilds the rows.</summary>
        public void Rebind()
        {
            DataSource = null;
            NeedDataSource?.Invoke(this, new GridNeedDataSourceEventArgs());
            DataBind();
        }

        /// <summary>Keeps the rows that pass every column's filter, takes the current page and builds the items.</summary>
        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
            List<object> rows = new List<object>();
            if (DataSource != null)
            {
                foreach (object row in (IEnumerable)DataSource)
                {
                    if (PassesFilters(row)) { rows.Add(row); }
                }
            }
            int pageCount = AllowPaging ? Math.Max(1, (rows.Count + PageSize - 1) / PageSize) : 1;
            CurrentPageIndex = Math.Min(CurrentPageIndex, pageCount - 1);
            if (AllowPaging)
            {
                int first = CurrentPageIndex * PageSize;
                rows = rows.GetRange(first, Math.Min(PageSize, rows.Count - first));
            }
            string[] keyNames = masterTableView.DataKeyNames;
            object[] keys = new object[rows.Count * keyNames.Length];
            for (int i = 0; i < rows.Count; i++)
            {
                for (int k = 0; k < keyNames.Length; k++) { keys[i * keyNames.Length + k] = DataBinder.Eval(rows[i], keyNames[k]); }
            }
            ViewState["Rows"] = rows.Count;
            ViewState["Pages"] = pageCount;
            ViewState["Keys"] = keys;
            Controls.Clear();
            ClearChildViewState();
            CreateItems(rows);
            ChildControlsCreated = true;
        }

        private bool PassesFilters(object row)
        {
            foreach (GridTemplateColumn column in Columns)
            {
                // This stub only applies EqualTo, comparing invariant strings, so every other
                // filter function lets each row through; Telerik's grid also filters with
                // functions such as Contains and StartsWith.
                if (column.CurrentFilterFunction == GridKnownFunction.EqualTo && !string.IsNullOrEmpty(column.DataField)
                    && Convert.ToString(DataBinder.Eval(row, column.DataField), CultureInfo.InvariantCulture) != column.CurrentFilterValue)
                {
                    return false;
                }
            }
            return true;
        }

        protected override void CreateChildControls()
        {
            if (ViewState["Rows"] != null) { CreateItems(null); }
        }

        /// <summary>Builds the items; with rows null they are rebuilt from view state (postback), else bound to rows.</summary>
        private void CreateItems(List<object> rows)
        {
            bool binding = rows != null;
            if (masterTableView.CommandItemTemplate != null)
            {
                GridItem commandItem = new GridItem(GridItemType.CommandItem) { ID = "c" };
                masterTableView.CommandItemTemplate.InstantiateIn(AddSpanningCell(commandItem));
                Controls.Add(commandItem);
            }

            GridItem header = new GridItem(GridItemType.Header) { ID = "h" };
            foreach (GridTemplateColumn column in Columns) { header.Cells.Add(new TableHeaderCell { Text = column.HeaderText }); }
            Controls.Add(header);

            if (AllowFilteringByColumn)
            {
                GridItem filterItem = new GridItem(GridItemType.FilteringItem) { ID = "f" };
                foreach (GridTemplateColumn column in Columns)
                {
                    TableCell cell = new TableCell();
                    filterItem.Cells.Add(cell);
                    column.SetupFilterControls(cell);
                }
                Controls.Add(filterItem);
                if (binding)
                {
                    filterItem.DataBind();
                    for (int i = 0; i < Columns.Count; i++) { Columns[i].SetCurrentFilterValueToControl(filterItem.Cells[i]); }
                }
            }

            string[] keyNames = masterTableView.DataKeyNames;
            object[] keys = (object[])ViewState["Keys"];
            int count = (int)ViewState["Rows"];
            for (int i = 0; i < count; i++)
            {
                object[] rowKeys = new object[keyNames.Length];
                Array.Copy(keys, i * keyNames.Length, rowKeys, 0, keyNames.Length);
                GridDataItem item = new GridDataItem(i % 2 == 0 ? GridItemType.Item : GridItemType.AlternatingItem, i, keyNames, rowKeys) { ID = "r" + i };
                foreach (GridTemplateColumn column in Columns)
                {
                    TableCell cell = new TableCell();
                    item.Cells.Add(cell);
                    if (column.ItemTemplate != null) { column.ItemTemplate.InstantiateIn(cell); }
                }
                Controls.Add(item);
                if (binding)
                {
                    item.DataItem = rows[i];
                    item.DataBind();
                }
            }

            int pageCount = (int)ViewState["Pages"];
            if (AllowPaging && pageCount > 1)
            {
                GridItem pager = new GridItem(GridItemType.Pager) { ID = "p" };
                TableCell cell = AddSpanningCell(pager);
                for (int p = 1; p <= pageCount; p++)
                {
                    string number = p.ToString(CultureInfo.InvariantCulture);
                    cell.Controls.Add(p == CurrentPageIndex + 1
                        ? (Control)new Label { Text = number }
                        : new LinkButton { Text = number, CommandName = "Page", CommandArgument = number });
                    cell.Controls.Add(new LiteralControl(" "));
                }
                Controls.Add(pager);
            }
        }

        private TableCell AddSpanningCell(GridItem item)
        {
            TableCell cell = new TableCell { ColumnSpan = Math.Max(1, Columns.Count) };
            item.Cells.Add(cell);
            return cell;
        }

        /// <summary>Raises ItemCommand for every command of an item; then, unless canceled, pages or filters.</summary>
        protected override bool OnBubbleEvent(object source, EventArgs args)
        {
            GridCommandEventArgs e = args as GridCommandEventArgs;
            if (e == null) { return false; }
            ItemCommand?.Invoke(this, e);
            if (e.Canceled) { return true; }
            if (e.CommandName == "Page")
            {
                // This stub only accepts a page number as the argument; Telerik's Page command
                // also takes First, Prev, Next and Last, which int.Parse rejects here.
                CurrentPageIndex = int.Parse((string)e.CommandArgument, CultureInfo.InvariantCulture) - 1;
                Rebind();
            }
            else if (e.CommandName == "Filter")
            {
                // The stub ignores the command argument and reads every column's value from the
                // cells of the item that raised the command, so the command must come from the
                // filter row; in Telerik, the Filter argument is a Pair of function and column
                // name, and only that column is filtered.
                for (int i = 0; i < Columns.Count; i++)
                {
                    GridTemplateColumn column = Columns[i];
                    column.CurrentFilterValue = column.GetCurrentFilterValueFromControl(e.Item.Cells[i]);
                    ViewState["Filter" + i] = column.CurrentFilterValue;
                    ViewState["Function" + i] = (int)column.CurrentFilterFunction;
                }
                CurrentPageIndex = 0;
                Rebind();
            }
            return true;
        }

        protected override void LoadViewState(object savedState)
        {
            base.LoadViewState(savedState);
            for (int i = 0; i < Columns.Count; i++)
            {
                Columns[i].CurrentFilterValue = (string)ViewState["Filter" + i] ?? string.Empty;
                Columns[i].CurrentFilterFunction = (GridKnownFunction)(ViewState["Function" + i] ?? 0);
            }
        }

        /// <summary>Binds on the first request (nothing in view state yet), asking NeedDataSource when no DataSource was given.</summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (ViewState["Rows"] == null)
            {
                if (DataSource == null) { NeedDataSource?.Invoke(this, new GridNeedDataSourceEventArgs()); }
                DataBind();
            }
        }
    }
}
