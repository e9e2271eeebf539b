/*
 * Lets a module editor create, edit and delete eStore categories and manage the properties
 * attached to the category being edited. LoadParams reads the category id from the "catid" query
 * value. PopulateLabels then loads that category into the category field before PopulateControls
 * fills the two category list boxes and the form on the first request, so Page_Load must keep that
 * order. Saving, editing, deleting or clearing a category ends in a redirect back to this page,
 * while property changes stay on the page and rebind the grid. The property being edited survives
 * postbacks as a Guid kept in ViewState under "PropertyGuid".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using mojoPortal.Business;
using mojoPortal.Business.WebHelpers;
using mojoPortal.Web;
using mojoPortal.Web.Framework;
using mojoPortal.Web.Controls;
using mojoPortal.Web.UI;
using mojoPortal.Web.Editor;
using eStore.Helpers;
using eStore.Business;
using Resources;

namespace eStore.UI
{
    public class AdminCategoryEditPage : mojoBasePage
    {
        protected mojoPanel mp1;
        protected CornerRounderTop ctop1;
        protected Panel pnlProduct;
        protected mojoPanel MojoPanel1;
        protected Literal ltrTitle;
        protected Literal litContentTab;
        protected Literal litPropertyTab;
        protected SiteLabel lblName;
        protected TextBox txtName;
        protected RequiredFieldValidator rfvName;
        protected SiteLabel lblOrderNumber;
        protected TextBox txtCategoryOrderNumber;
        protected RequiredFieldValidator rfvOrderNumber;
        protected SiteLabel lbShowInMenu;
        protected CheckBox chkShowInMenu;
        protected SiteLabel lblCategoryParent;
        protected ListBox lbCategoryParent;
        protected ImageButton ibtnEdit;
        protected ImageButton ibtnDelete;
        protected SiteLabel SiteLabel1;
        protected ListBox lbCategoryRequire;
        protected HtmlGenericControl tabProperty;
        protected UpdatePanel updProperties;
        protected mojoGridView gvItems;
        protected SiteLabel slProperty;
        protected TextBox txtProperty;
        protected RequiredFieldValidator rfvNewCategoryName;
        protected SiteLabel slShowPropertyName;
        protected CheckBox chkShowPropertyName;
        protected SiteLabel slUnit;
        protected TextBox txtUnit;
        protected SiteLabel slOrderNumber;
        protected TextBox txtOrderNumber;
        protected SiteLabel slPropertyType;
        protected DropDownList ddlPropertyType;
        protected SiteLabel slPropertyPosition;
        protected DropDownList ddlPropertyPosition;
        protected SiteLabel slPropertyDef;
        protected TextBox txtPropertyDef;
        protected SiteLabel slPropertyCssClass;
        protected TextBox txtPropertyCssClass;
        protected SiteLabel slIsSearchable;
        protected CheckBox chkIsSearchable;
        protected SiteLabel slIsGlobalProperty;
        protected CheckBox chkIsGlobalProperty;
        protected SiteLabel slIsDisplayInListProduct;
        protected CheckBox chkIsDisplayInListProduct;
        protected mojoButton btnSaveProperty;
        protected mojoButton btnSave;
        protected mojoButton btnNew;
        protected CornerRounderBottom cbottom1;

        /// <summary>
        /// Query-string values read by LoadParams; each keeps -1 until a value is parsed.
        /// </summary>
        private int pageId = -1;
        private int moduleId = -1;
        /// <summary>
        /// A categoryID of -1 means a new category is being entered; 0 comes from the placeholder
        /// item of the parent list.
        /// </summary>
        int categoryID = -1;
        private  eStoreDB repository = new eStoreDB();
        public string EditContentImage = WebConfigSettings.EditContentImage;
        public string DeleteLinkImage = WebConfigSettings.DeleteLinkImage;
        public string ViewContentImage = "View.png";

        protected eStoreConfiguration config = new eStoreConfiguration();
        private Guid propertyGuid = Guid.Empty;
        /// <summary>
        /// One instance serves every property call in a request; the switch commands call the
        /// parameterless Update after changing the object GetOne returned, so loading and updating
        /// must go through this same instance.
        /// </summary>
        private readonly DBProperty dbProperty = new DBProperty();
        private readonly string iconSetPath = ConfigurationManager.AppSettings["IconSetPath"];
        /// <summary>
        /// Folder URL of the icon set, built in PopulateLabels from ImageSiteRoot and the
        /// "IconSetPath" app setting, and used as the prefix of the edit and delete button images.
        /// </summary>
        public string Path;
        /// <summary>
        /// Set by PopulateLabels when catid is above -1 and null otherwise; PopulateData shows it
        /// and Save updates it, or creates a new one when it is null.
        /// </summary>
        private ud_eStoreCategory category;
        /// <summary>
        /// The property most recently loaded or built by a grid command or by SaveProperty.
        /// </summary>
        private ud_eStoreProperty property;

        protected override void OnPreInit(EventArgs e)
        {
            AllowSkinOverride = true;
            base.OnPreInit(e);
        }

        protected override void OnInit(EventArgs e)
        {
            // LoadParams runs first because LoadPanels reads the module settings by moduleId.
            LoadParams();
            LoadPanels(); //makes sure the correct settings get applied to the panels, wrappers, titles, etc.

            base.OnInit(e);
            // Page_Load is attached before the click and grid handlers and runs before them on a
            // postback, so those handlers see the category that PopulateLabels loaded.
            this.Load += new EventHandler(this.Page_Load);
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            btnSaveProperty.Click += new EventHandler(btnSaveProperty_Click);

            gvItems.RowCommand += new GridViewCommandEventHandler(gvItems_RowCommand);

            ibtnEdit.Click += new ImageClickEventHandler(ibtnEdit_Click);
            ibtnDelete.Click += new ImageClickEventHandler(ibtnDelete_Click);
            btnNew.Click += new EventHandler(btnNew_Click);
            gvItems.PageIndexChanging += new GridViewPageEventHandler(gvItems_PageIndexChanging);

        }

        void gvItems_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // The grid does not rebind itself, so the new page index only shows once
            // PopulateProperties binds the list again.
            gvItems.PageIndex = e.NewPageIndex;
            PopulateProperties();
        }

        void btnNew_Click(object sender, EventArgs e)
        {
            // Reloads the page without "catid", which resets the form to entering a new category.
            Refresh(string.Empty);
        }

        void ibtnDelete_Click(object sender, ImageClickEventArgs e)
        {
            // A negative SelectedIndex means nothing is selected, and index 0 is the placeholder with
            // value "0"; in both cases nothing is deleted.
            if (lbCategoryParent.SelectedIndex <= 0) return;
            repository.DeleteeStoreCategory(int.Parse(lbCategoryParent.SelectedValue));
            Refresh(string.Empty);
        }
        /// <summary>
        /// Redirects to this page for the current pageId and moduleId and appends ext to the query;
        /// for example, pageId 3, moduleId 5 and ext "&amp;catid=7" give
        /// "/eStore/AdminCategoryEdit.aspx?pageid=3&amp;mid=5&amp;catid=7".
        /// </summary>
        private void Refresh(string ext)
        {
            WebUtils.SetupRedirect(this,
                SiteRoot + string.Format(@"/eStore/AdminCategoryEdit.aspx?pageid={0}&mid={1}{2}",
                pageId, moduleId, ext));
        }

        void ibtnEdit_Click(object sender, ImageClickEventArgs e)
        {
            // Any selection, including the placeholder at index 0, reloads the page with that
            // category id; the placeholder gives catid=0, for which PopulateLabels still looks a
            // category up but the property tab stays hidden.
            if (lbCategoryParent.SelectedIndex > -1)
            {
                Refresh(string.Format("&catid={0}", lbCategoryParent.SelectedValue));
            }
            else
            {
                Refresh(string.Empty);
            }
        }

        void gvItems_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // CommandArgument carries the property Guid for every command handled here, and a
            // value that is not a Guid makes the Guid constructor throw; other command names do
            // nothing.
            switch (e.CommandName)
            {
                case "EditItem":
                    propertyGuid = new Guid(e.CommandArgument.ToString());
                    // The propertyGuid field resets on each request, so the Guid is kept in
                    // ViewState; a later SaveProperty postback then updates this property instead
                    // of adding one.
                    ViewState["PropertyGuid"] = propertyGuid;
                    PopulatePropertyEdit();
                    break;
                case "DeleteItem":
                    propertyGuid = new Guid(e.CommandArgument.ToString());
                    // A pending edit of the deleted row is dropped, so the next save adds a new property.
                    if (propertyGuid.Equals(ViewState["PropertyGuid"])) ViewState["PropertyGuid"] = null;
                    dbProperty.Delete(propertyGuid);
                    PopulateProperties();
                    break;
                case "Down":
                    propertyGuid = new Guid(e.CommandArgument.ToString());
                    dbProperty.DecreaseOrderNumber(propertyGuid);
                    PopulateProperties();
                    break;
                case "Up":
                    propertyGuid = new Guid(e.CommandArgument.ToString());
                    dbProperty.IncreaseOrderNumber(propertyGuid);
                    PopulateProperties();
                    break;
                case "SwitchSearch":
                    propertyGuid = new Guid(e.CommandArgument.ToString());
                    // Each toggle reads the property, flips one flag, writes it back with the
                    // parameterless Update, then rebinds so the grid shows the new value.
                    property = dbProperty.GetOne(propertyGuid);
                    property.IsSearchable = !property.IsSearchable;
                    dbProperty.Update();
                    PopulateProperties();
                    break;
                case "SwitchDisplay":
                    propertyGuid = new Guid(e.CommandArgument.ToString());
                    property = dbProperty.GetOne(propertyGuid);
                    property.IsDisplayInListProduct = !property.IsDisplayInListProduct;
                    dbProperty.Update();
                    PopulateProperties();
                    break;
                case "SwitchGlobal":
                    propertyGuid = new Guid(e.CommandArgument.ToString());
                    property = dbProperty.GetOne(propertyGuid);
                    property.IsGlobalProperty = !property.IsGlobalProperty;
                    dbProperty.Update();
                    PopulateProperties();
                    break;
            }
        }

        /// <summary>
        /// Fills the property form from the property whose Guid is in propertyGuid; when none is
        /// found, the form keeps its current values.
        /// </summary>
        private void PopulatePropertyEdit()
        {
            //Database get property by propertyGuid
            var item = dbProperty.GetOne(propertyGuid);

            if (item == null) return;

            txtOrderNumber.Text = item.OrderNumber.ToString();
            txtProperty.Text = item.Property;
            txtPropertyDef.Text = item.PropertyDef;
            txtUnit.Text = item.Unit;
            chkShowPropertyName.Checked = item.ShowPropertyName;
            ddlPropertyPosition.ClearSelection();
            // Setting SelectedValue to a value not in the list throws, so item.Position must match
            // one of the list's values; the same holds for PropertyType below.
            ddlPropertyPosition.SelectedValue = item.Position;
            txtPropertyCssClass.Text = item.CssClass;
            ddlPropertyType.ClearSelection();
            ddlPropertyType.SelectedValue = item.PropertyType;
            chkIsDisplayInListProduct.Checked = item.IsDisplayInListProduct;
            chkIsGlobalProperty.Checked = item.IsGlobalProperty;
            chkIsSearchable.Checked = item.IsSearchable;
        }

        /// <summary>
        /// Rebuilds config from the module settings only when the current page holds this module,
        /// then points the form action at the raw request URL.
        /// </summary>
        private void LoadSettings()
        {
            if (CurrentPage.ContainsModule(moduleId))
            {
                Hashtable moduleSettings = ModuleSettings.GetModuleSettings(moduleId);
                config = new eStoreConfiguration(moduleSettings);
                
            }
            try
            {
                // A MissingMethodException from SetFormAction is swallowed, so the page still
                // loads without the form action being set.
                SiteUtils.SetFormAction(this.Page, Request.RawUrl);
            }
            catch (MissingMethodException)
            {

            }
        }

        private void LoadParams()
        {
            // The current value of each field is passed as the fallback.
            pageId = WebUtils.ParseInt32FromQueryString("pageid", pageId);
            moduleId = WebUtils.ParseInt32FromQueryString("mid", moduleId);
            categoryID = WebUtils.ParseInt32FromQueryString("catid", categoryID);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            Save();
        }

        private void btnSaveProperty_Click(object sender, EventArgs e)
        {
            SaveProperty();
        }

        /// <summary>
        /// Saves the property form into a new or existing property of the current category, then
        /// clears the form and rebinds the grid.
        /// </summary>
        private void SaveProperty()
        {
            //Make sure all validators controls are validated
            Page.Validate("Category");
            // Only validators in the "Category" group are checked; when any of them fails, nothing
            // is saved.
            if (!Page.IsValid) return;
            //Make sure category was created
            if(categoryID<0)
            {
                // A property needs a CategoryID, so a category not yet stored is inserted first,
                // and the id is read back from the category object after the insert.
                repository.InserteStoreCategory(category);
                categoryID = category.CategoryID;
            }
            //Redefine propertyGuid from ViewState if PostBk
            propertyGuid = ViewState["PropertyGuid"] == null
                ? propertyGuid
                : new Guid(ViewState["PropertyGuid"].ToString());

            // An empty Guid means no row was chosen for editing, so a new property gets a fresh
            // Guid and the current categoryID; otherwise the stored property is loaded and
            // overwritten field by field.
            property = propertyGuid == Guid.Empty
                ? new ud_eStoreProperty() { Guid = Guid.NewGuid(), CategoryID = categoryID }
                : dbProperty.GetOne(propertyGuid);

            property.CssClass = txtPropertyCssClass.Text;
            property.IsDisplayInListProduct = chkIsDisplayInListProduct.Checked;
            property.IsGlobalProperty = chkIsGlobalProperty.Checked;
            property.IsSearchable = chkIsSearchable.Checked;
            property.ModuleID = moduleId;
            int number;
            // A blank or non-numeric order number leaves number at 0, so "abc" saves order 0.
            int.TryParse(txtOrderNumber.Text, out number);
            property.OrderNumber = number;
            property.Position = ddlPropertyPosition.SelectedValue;
            property.Property = txtProperty.Text;
            property.PropertyDef = txtPropertyDef.Text;
            property.PropertyType = ddlPropertyType.SelectedValue;
            property.ShowPropertyName = chkShowPropertyName.Checked;
            property.Unit = txtUnit.Text;
            //Update database
            if(propertyGuid==Guid.Empty)
                dbProperty.Create(property);
            else
            {
                dbProperty.Update();
                //remove the viewstate so it wont cause error when deleting a property that has
                //been edited
                ViewState.Remove("PropertyGuid");
            }
            // ViewState no longer holds a Guid after an update, so the cleared form's next save
            // creates a new property.
            ClearPropertyEdit();
            PopulateProperties();
        }

        /// <summary>
        /// Resets the text fields, turns ShowPropertyName back on and selects the first entry of
        /// both drop-downs; the searchable, global and display-in-list check boxes keep their last
        /// values.
        /// </summary>
        private void ClearPropertyEdit()
        {
            txtOrderNumber.Text = string.Empty;
            txtProperty.Text = string.Empty;
            txtPropertyDef.Text = string.Empty;
            txtUnit.Text = string.Empty;
            chkShowPropertyName.Checked = true;
            ddlPropertyType.ClearSelection();
            ddlPropertyType.SelectedIndex = 0;
            ddlPropertyPosition.ClearSelection();
            ddlPropertyPosition.SelectedIndex = 0;
            txtPropertyCssClass.Text = string.Empty;

        }

        /// <summary>
        /// Builds config from the module settings and sets which side columns show on this admin
        /// page from the admin column settings; by default left and right are hidden, top and
        /// bottom are shown and the center value is 0.
        /// </summary>
        private void LoadPanels()
        {
            Hashtable moduleSettings = ModuleSettings.GetModuleSettings(moduleId);
            config = new eStoreConfiguration(moduleSettings);
            
            bool showLeftColumn = ConfigHelper.GetBoolProperty("ShowLeftColumnAdmin", false);
            bool showRightColumn = ConfigHelper.GetBoolProperty("ShowRightColumnAdmin", false);
            bool showTopColumn = ConfigHelper.GetBoolProperty("ShowTopColumnAdmin", true);
            bool showBottomColumn = ConfigHelper.GetBoolProperty("ShowBottomColumnAdmin", true);
            int showCenterColumn = ConfigHelper.GetIntProperty("ShowCenterColumnAdmin", 0);

            LoadSideContent(showLeftColumn, showRightColumn, showTopColumn, showBottomColumn, showCenterColumn);

        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Page.EnableViewState = true;

            // Users who cannot edit this module are sent to the access-denied page before any data
            // is loaded here.
            if (!UserCanEditModule(moduleId))
            {
                SiteUtils.RedirectToAccessDeniedPage();
                return;
            }

            LoadSettings();

            // PopulateLabels must run before PopulateControls because it loads the category that
            // PopulateData shows.
            PopulateLabels();
            PopulateControls();
        }

        private void PopulateControls()
        {
            // Lists and form fields are filled on the first request only; on a postback they keep
            // the values the user posted, which Save and SaveProperty read.
            if (Page.IsPostBack) return;

            PopulateRootCategories(lbCategoryParent);
            PopulateRootCategories(lbCategoryRequire);

            // Index 0 of each list is a placeholder with value "0", which Save stores as 0 when it
            // is selected.
            lbCategoryParent.Items.Insert(0, new ListItem(Resources.eStoreResources.ParentCategoryChoose, "0"));
            lbCategoryRequire.Items.Insert(0, new ListItem(Resources.eStoreResources.NoCategory, "0"));

            PopulateData();
            PopulateProperties();

        }

        private void PopulateProperties()
        {
            List<ud_eStoreProperty> list = dbProperty.GetAllByCategoryID(categoryID);
            gvItems.DataSource = list;
            gvItems.DataBind();
            // Paging turns on only above 10 properties: 11 enable it, 10 do not.
            gvItems.AllowPaging = list.Count > 10;
        }

        private void PopulateData()
        {
            if (category != null)
            {

                // The category's ParentID and RequireCategoryID are selected by value, so each
                // must match an item in its list, the placeholder "0" included.
                lbCategoryParent.Items.FindByValue(category.ParentID.ToString()).Selected = true;
                lbCategoryRequire.Items.FindByValue(category.RequireCategoryID.ToString()).Selected = true;
                txtName.Text = category.Name;
                txtCategoryOrderNumber.Text = category.OrderNumber.ToString();
                chkShowInMenu.Checked = category.ShowInMenu;

            }
            else
            {
                // A new category starts with both placeholders selected.
                lbCategoryParent.SelectedIndex = 0;
                lbCategoryRequire.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Fills a list box with the module's root categories as "Name (OrderNumber)" items valued
        /// by CategoryID, drops the category being edited so it is not offered, then inserts the
        /// subtree below each root.
        /// </summary>
        private void PopulateRootCategories(ListBox root)
        {
            List<ud_eStoreCategory> rootCats = repository.GeteStoreRootCategoriesByModuleID(moduleId, false);

            foreach (ud_eStoreCategory cat in rootCats)
            {
                var li = new ListItem
                         {
                             Text = cat.Name + " (" + cat.OrderNumber + ")",
                             Value = cat.CategoryID.ToString()
                         };
                root.Items.Add(li);
            }

            //Remove the category include in list parents
            //because default categoryID=-1 when creae new category
            root.Items.Remove(root.Items.FindByValue(categoryID.ToString()));

            PopulateChildNode(root);
        }

        /// <summary>
        /// Walks the list by index while inserting into it: the loop bound is read again on each
        /// pass, so inserted children are visited too and their own children go in right below
        /// them, giving depth-first order. For example, root "Books (1)" with children A and B
        /// becomes "Books (1)", "---A (1)", "---B (2)", and a child of A lands right after A with
        /// "------".
        /// </summary>
        private void PopulateChildNode(ListBox root)
        {
            for (int j = 0; j < root.Items.Count; j++)
            {
                List<ud_eStoreCategory> childCats =
                    repository.GeteStoreChildCategoryByCatID(int.Parse(root.Items[j].Value));

                if (childCats.Count <= 0) continue;

                string prefix = string.Empty;
                // Leading "---" groups are peeled off three characters at a time to get the item's
                // depth prefix, which is then put back; each child gets that prefix plus one more
                // "---".
                while (root.Items[j].Text.StartsWith("-"))
                {
                    prefix += root.Items[j].Text.Substring(0, 3);
                    root.Items[j].Text = root.Items[j].Text.Remove(0, 3);
                }

                root.Items[j].Text = prefix + root.Items[j].Text;

                int k = 1;
                foreach (ud_eStoreCategory cat in childCats)
                {
                    // The category being edited is skipped among the children too, and since only
                    // listed items are expanded, none of its descendants are added either.
                    if (cat.CategoryID.Equals(categoryID)) continue;

                    var li = new ListItem()
                     {
                         Text = prefix + "---" + cat.Name + " (" + cat.OrderNumber + ")",
                         Value = cat.CategoryID.ToString()
                     };

                    // k keeps the children in the order the query returned them, each placed one
                    // slot after the previous one.
                    root.Items.Insert(root.Items.IndexOf(root.Items[j]) + k, li);
                    k++;
                }
            }

        }

        /// <summary>
        /// Copies the form into the loaded category, or into a new one when none was loaded, stores
        /// it, then redirects to this page without catid so the form starts over.
        /// </summary>
        private void Save()
        {
            if (category == null) category = new ud_eStoreCategory();

            category.ModuleID = moduleId;
            category.Name = txtName.Text;
            // The selected list values become the parent and required category ids, which are 0
            // when a placeholder is selected.
            category.ParentID = int.Parse(lbCategoryParent.SelectedValue);
            category.RequireCategoryID = int.Parse(lbCategoryRequire.SelectedValue);

            int number;
            // A non-numeric order number saves as 0.
            int.TryParse(txtCategoryOrderNumber.Text, out number);
            category.OrderNumber = number;
            category.ShowInMenu = chkShowInMenu.Checked;

            //image url is not required for eStore
            category.ImageUrl = string.Empty;

            // A category that was not loaded (no "catid", the placeholder's 0 or an id of no record)
            // is inserted; a loaded one is updated in place.
            if (category.CategoryID.Equals(0))
            {
                repository.InserteStoreCategory(category);
            }
            else
            {
                repository.UpdateeStoreCategory(category);
            }

            WebUtils.SetupRedirect(this, SiteRoot + "/eStore/AdminCategoryEdit.aspx?pageid=" + pageId + "&mid=" + moduleId);
        }

        private void PopulateLabels()
        {
            // Path is built by plain concatenation, so "IconSetPath" must end with a slash for
            // names such as "pencil.png" to land inside the folder.
            Path = ImageSiteRoot + @"/" + iconSetPath;
            litContentTab.Text = "<a href='#tabContent'>" + Resources.eStoreResources.ContentTab + "</a>";
            // The tab link targets the tab element's ClientID, the id the page renders for it.
            litPropertyTab.Text = "<a href='#" + tabProperty.ClientID + "'>" + Resources.eStoreResources.CategoryProperty + "</a>";
            // Header texts are set by column index, so the grid's columns 1 to 7 must keep this
            // order.
            gvItems.Columns[1].HeaderText = Resources.eStoreResources.NewPropertyLabel;
            gvItems.Columns[2].HeaderText = Resources.eStoreResources.IsSearchable;
            gvItems.Columns[3].HeaderText = Resources.eStoreResources.IsDisplayInListProduct;
            gvItems.Columns[4].HeaderText = Resources.eStoreResources.IsGlobalProperty;
            gvItems.Columns[5].HeaderText = Resources.eStoreResources.PropertyPosition;
            gvItems.Columns[6].HeaderText = Resources.eStoreResources.PropertyType;
            gvItems.Columns[7].HeaderText = Resources.eStoreResources.OrderNumber;
            btnSaveProperty.Text = Resources.eStoreResources.SaveButton;
            Title = SiteUtils.FormatPageTitle(siteSettings, Resources.eStoreResources.CategoryEditLink);
            ltrTitle.Text = Resources.eStoreResources.CategoryEditLink;
            btnSave.Text = Resources.eStoreResources.StoreSettingsSaveButton;
            ibtnEdit.ImageUrl = Path + "pencil.png";
            ibtnDelete.ImageUrl = Path + "bin.png";
            btnNew.Text = Resources.eStoreResources.ClearButton;

            //Hind the tab content if creating new category
            litPropertyTab.Visible = categoryID > 0;
            tabProperty.Visible = categoryID > 0;

            // A catid of 0 is looked up too; only -1 skips the lookup.
            if (categoryID > -1)
            {
                category = repository.GeteStoreCategoryByCatID(categoryID);
            }

            // When the master page has a Breadcrumbs control, it is forced visible and given a
            // link to the store dashboard followed by this page's name.
            if (Master != null)
            {
                Control c = Master.FindControl("Breadcrumbs");

                if (c != null)
                {
                    BreadcrumbsControl breadCrumb = (BreadcrumbsControl)c;

                    breadCrumb.ForceShowBreadcrumbs = true;

                    breadCrumb.AddedCrumbs = "<a href='" + SiteRoot
                        + @"/eStore/AdminDashboard.aspx?pageid=" + pageId + "&mid=" + moduleId
                        +"' class='selectedcrumb'>"
                        + eStoreResources.StoreManagerHeading
                        + "</a>"
                        + " > "
                        + "<a class='unselectedcrumb'>"
                        + Resources.eStoreResources.CategoryEditLink
                        + "</a>";
                }
            }

        }

    }
}
