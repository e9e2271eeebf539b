// Grid stand-in: the grid's rows (command item, header, filter row, data rows, pager) as table rows that
// pass their buttons' commands up to the grid.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public enum GridItemType
    {
        CommandItem,
        Header,
        FilteringItem,
        Item,
        AlternatingItem,
        Pager
    }

    public class GridItem : TableRow, INamingContainer
    {
        public GridItem(GridItemType itemType)
        {
            ItemType = itemType;
        }

        public GridItemType ItemType { get; private set; }

        public bool Selected
        {
            get { return CssClass == "selected"; }
            set { CssClass = value ? "selected" : string.Empty; }
        }

        /// <summary>Raises the grid's ItemCommand for this item, as a button in it would.</summary>
        public void FireCommandEvent(string commandName, object argument)
        {
            RaiseBubbleEvent(this, new GridCommandEventArgs(this, new CommandEventArgs(commandName, argument)));
        }

        protected override bool OnBubbleEvent(object source, EventArgs args)
        {
            CommandEventArgs e = args as CommandEventArgs;
            if (e == null) { return false; }
            RaiseBubbleEvent(this, new GridCommandEventArgs(this, e));
            return true;
        }
    }

    public class GridDataItem : GridItem, IDataItemContainer
    {
        private readonly string[] keyNames;
        private readonly object[] keyValues;

        internal GridDataItem(GridItemType itemType, int index, string[] keyNames, object[] keyValues) : base(itemType)
        {
            DataItemIndex = index;
            this.keyNames = keyNames;
            this.keyValues = keyValues;
        }

        public object DataItem { get; internal set; }

        public int DataItemIndex { get; private set; }

        public int DisplayIndex { get { return DataItemIndex; } }

        /// <summary>The row's value of a field named in MasterTableView's DataKeyNames (null for another name).</summary>
        public object GetDataKeyValue(string keyName)
        {
            int i = Array.IndexOf(keyNames, keyName);
            return i < 0 ? null : keyValues[i];
        }
    }
}
