// Grid stand-in: a column declared in the grid's markup: header text, an item template, and the filter
// hooks a derived column overrides to put its own controls into the filter row.
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public enum GridKnownFunction
    {
        NoFilter,
        EqualTo
    }

    [ParseChildren(true)]
    public class GridTemplateColumn
    {
        public string HeaderText { get; set; }

        /// <summary>The row field the filter compares with CurrentFilterValue.</summary>
        public string DataField { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridDataItem))]
        public ITemplate ItemTemplate { get; set; }

        public string CurrentFilterValue { get; internal set; } = string.Empty;

        public GridKnownFunction CurrentFilterFunction { get; set; }

        /// <summary>Puts the column's filter controls into its cell of the filter row; a plain column has none.</summary>
        protected internal virtual void SetupFilterControls(TableCell cell)
        {
        }

        /// <summary>Shows CurrentFilterValue in the filter controls once the filter row is bound.</summary>
        protected internal virtual void SetCurrentFilterValueToControl(TableCell cell)
        {
        }

        /// <summary>Reads the filter value back when the grid filters; a column without controls keeps its value.</summary>
        protected internal virtual string GetCurrentFilterValueFromControl(TableCell cell)
        {
            return CurrentFilterValue;
        }
    }
}
