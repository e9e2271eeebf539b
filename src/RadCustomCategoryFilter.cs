/*
 * Adds a Telerik grid column whose filter cell is a drop-down of the categories for ModuleID.
 * Picking an item posts back and fires the grid's Filter command. The value "-1" clears the filter
 * and any other value filters for equality.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using Telerik.Web.UI;
using eStore.Business;
using ud_Utilities;

namespace eStore.UI
{
    public partial class RadCustomCategoryFilter : GridTemplateColumn
    {

        private int _moduleID;

        public int ModuleID
        {
            get { return _moduleID; }
            set { _moduleID = value; }
        }

        public DataTable GetDataTable()
        {
            eStoreDB _categoryDal = new eStoreDB();

            // Loads the module's categories and turns them into a DataTable so a placeholder row
            // can be inserted at the top.
            List<ud_eStoreCategory> _categoryCollection = _categoryDal.GetAllCategoryByModuleId(ModuleID);

            return Utilities.LINQToDataTable<ud_eStoreCategory>(_categoryCollection);
        }

        protected override void SetupFilterControls(TableCell cell)
        {
            DropDownList combo = new DropDownList();
            combo.ID = "DropDownList1";
            // AutoPostBack makes a new selection post back at once, which raises
            // SelectedIndexChanged.
            combo.AutoPostBack = true;
            combo.DataTextField = "Name";
            combo.DataValueField = "CategoryID";
            combo.CssClass = "normaltextbox";
            combo.SelectedIndexChanged += new EventHandler(rcBox_SelectedIndexChanged);
            DataTable dt = GetDataTable();
            DataRow Row = dt.NewRow();
            // The placeholder row is added only when the table has columns. Its DataField column
            // is set to -1 and its other columns stay empty, so when DataField is the CategoryID
            // column the first item has value -1 and blank text.
            if (Row.ItemArray.Length > 0)
            {
                Row[this.DataField] = -1;
                dt.Rows.InsertAt(Row, 0);
            }

            combo.DataSource = dt;

            cell.Controls.Add(combo);
        }

        protected override void SetCurrentFilterValueToControl(TableCell cell)
        {
            // An empty filter value leaves the list on its default item.
            if (CurrentFilterValue != "")
            {
                ((DropDownList)cell.Controls[0]).Items.FindByValue(CurrentFilterValue).Selected = true;
            }
        }

        protected override string GetCurrentFilterValueFromControl(TableCell cell)
        {
            string selectedValue = ((DropDownList)cell.Controls[0]).SelectedItem.Value;

            // Example: "5" sets EqualTo, so the grid keeps rows whose DataField equals 5. "-1"
            // sets NoFilter.
            CurrentFilterFunction = selectedValue != "-1" ? GridKnownFunction.EqualTo : GridKnownFunction.NoFilter;

            return selectedValue;
        }

        /// <summary>
        /// Picking a category runs the grid's Filter command from the filter row, which reads the
        /// value back through GetCurrentFilterValueFromControl and rebinds the grid.
        /// </summary>
        private void rcBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ((GridItem)((Control)sender).NamingContainer).FireCommandEvent("Filter", DataField);
        }
    }
}
