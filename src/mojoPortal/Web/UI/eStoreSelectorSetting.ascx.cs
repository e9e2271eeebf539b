namespace mojoPortal.Web.UI
{
    using System;
    using System.Data;
    using System.Security.Principal;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;

    using mojoPortal.Business;
    using mojoPortal.Business.WebHelpers;
    using ud_Utilities;

    /// <summary>
    /// Setting editor that stores the chosen store module as "moduleId-pageId". The widgets split
    /// this value back apart on the dash.
    /// </summary>
    public class eStoreSelectorSetting : System.Web.UI.UserControl, ISettingControl
    {
        protected DropDownList ddlModule;
        private string selectedValue = string.Empty;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // Without an HTTP context, for example at design time, no handlers or child controls
            // are set up.
            if (HttpContext.Current == null) { return; }

            Load += new EventHandler(Page_Load);
            EnsureItems();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Page.IsPostBack == false)
            {
                BindDDLModules();
            }
        }

        private void EnsureItems()
        {
            if (ddlModule == null)
            {
                ddlModule = new DropDownList();

                // The created list is only added as a child when the control has no other
                // children, so markup-declared content is not duplicated.
                if (Controls.Count == 0)
                {
                    this.Controls.Add(ddlModule);

                }
            }
        }

        private void GetSelectedItems()
        {
            selectedValue = string.Empty;

            selectedValue = ddlModule.SelectedValue;

            // The page id is looked up from the selected module. With no module listed nothing is
            // stored, and a module on no page gets page id -1.
            if (selectedValue.Equals(string.Empty)) { return; }
            DataTable dt = Module.GetPageModulesTable(int.Parse(selectedValue));


            selectedValue = selectedValue + "-" + (dt.Rows.Count > 0 ? dt.Rows[0]["PageID"].ToString() : "-1");


        }

        private void BindSelection()
        {
            // Rebinding only happens for a stored value. The first load binds through Page_Load
            // instead.
            if (!selectedValue.Equals(string.Empty))
            {
                BindDDLModules();
            }
        }

        private void BindDDLModules()
        {
            SiteSettings site = CacheHelper.GetCurrentSiteSettings();
            DBUtilities util = new DBUtilities();

            // The data source is limited to modules of one fixed module definition within the
            // current site.
            ddlModule.DataSource = util.GetModuleByModuleGuid(new Guid("699c9a81-3238-4b6b-840a-771efd8d3b63"), site.SiteId);
            ddlModule.DataTextField = "ModuleTitle";
            ddlModule.DataValueField = "ModuleID";

            ddlModule.DataBind();
            if (ddlModule.Items.Count > 0)
            {
                if (!selectedValue.Equals(string.Empty))
                {
                    // Items are keyed by bare ModuleID, while saved values carry "-pageId", so a
                    // stored "12-5" is looked up by its module id part.
                    ListItem li = ddlModule.Items.FindByValue(selectedValue.Split('-')[0]);
                    if (li != null)
                    {
                        li.Selected = true;
                    }
                }
                else
                {
                    // With nothing stored, the first module is preselected so that saving always
                    // yields a value when any module exists.
                    ddlModule.SelectedIndex = 0;
                }
            }
        }

        #region ISettingControl Members

        /// <summary>
        /// this method gets called when it's time to save the control's value
        /// </summary>
        public string GetValue()
        {
            EnsureItems();
            GetSelectedItems();

            return selectedValue;
        }




        /// <summary>
        /// this method gets called when it's time to initialize the control's value
        /// </summary>
        public void SetValue(string val)
        {
            EnsureItems();
            selectedValue = val;
            BindSelection();
        }

        #endregion
    }
}
