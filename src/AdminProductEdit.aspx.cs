/*
 * Edits one store product in a module's admin area. Page_Load reads pageid, mid and Product from
 * the query string, checks edit rights, loads the store, module settings and product, and then
 * fills labels and controls. A product Guid of Guid.Empty means a new product: Save creates it,
 * its friendly URL, its uploaded images and its category property values, then redirects to the
 * product list. Property controls are built at run time from the first selected category on every
 * request and then filled from stored values. The two meta grids edit ContentMeta rows and links
 * through metaRepository and recompile the product's CompiledMeta after each change.
 */
namespace eStore.UI
{
    using eStore.Business;
    using eStore.Helpers;
    using mojoPortal.Business;
    using mojoPortal.Business.WebHelpers;
    using mojoPortal.Web;
    using mojoPortal.Web.Controls;
    using mojoPortal.Web.Editor;
    using mojoPortal.Web.Framework;
    using mojoPortal.Web.UI;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Data;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using ud_Utilities;

    public class AdminProductEditPage : mojoBasePage
    {
        /// <summary>
        /// These start at -1. LoadParams overwrites pageId and moduleId from the query string, and
        /// GetProperties overwrites catId with the first selected category.
        /// </summary>
        int pageId = -1;
        int moduleId = -1;
        int catId = -1;
        /// <summary>
        /// Guid.Empty marks add mode: the delete button is hidden, the meta grids stay unbound and
        /// Save builds a new Product. After a save it holds the saved product's Guid.
        /// </summary>
        Guid productGuid = Guid.Empty;
        /// <summary>
        /// IsValidForSave and Save both parse the price with this culture, so text that passes
        /// validation yields the same value when saved.
        /// </summary>
        readonly CultureInfo currencyCulture = CultureInfo.CurrentCulture;
        readonly ContentMetaRespository metaRepository = new ContentMetaRespository();
        /// <summary>
        /// LoadSettings replaces this with a configuration built from the module's settings when
        /// the current page holds the module. PopulateLabels reads it for the tax panel, and Save
        /// reads it to decide on search indexing.
        /// </summary>
        protected eStoreConfiguration config = new eStoreConfiguration();
        /// <summary>
        /// Stays null when the current page does not contain the module. PopulateControls,
        /// PopulateProductControls, Save and the meta handlers then return early.
        /// </summary>
        Store store;
        SiteUser siteUser;
        double timeOffset;
        TimeZoneInfo timeZone;
        /// <summary>
        /// These are the out targets of the sort rank parses in Save. A failed parse leaves the
        /// product's own rank as it was.
        /// </summary>
        int intSortRank1;
        int intSortRank2;
        /// <summary>
        /// LoadSettings loads this from productGuid whenever store is set; for Guid.Empty that is a
        /// blank Product. For additions Save swaps in a new instance.
        /// </summary>
        Product product;
        readonly eStoreDB repository = new eStoreDB();
        readonly DBProperty dbProperty = new DBProperty();
        readonly DBPropertyValue dbPropertyValue = new DBPropertyValue();
        /// <summary>
        /// GetProperties refills this from the first selected category. If nothing is selected it
        /// keeps what it held, which is empty at the start of each request.
        /// </summary>
        List<ud_eStoreProperty> listProperties = new List<ud_eStoreProperty>();
        /// <summary>
        /// Placed after ImageSiteRoot and a slash and followed directly by the icon file name, so
        /// the setting must supply its own trailing separator.
        /// </summary>
        readonly string iconSetPath = ConfigurationManager.AppSettings["IconSetPath"];

        protected mojoPanel mp1;
        protected CornerRounderTop ctop1;
        protected Panel pnlProduct;
        protected mojoPanel MojoPanel1;
        protected Literal ltrTitle;
        protected Literal litContentTab;
        protected Panel pnlMain;
        protected SiteLabel SiteLabel1;
        protected TextBox txtName;
        protected SiteLabel lblCategory;
        protected UpdatePanel upCategorySelect;
        protected ListBox lbCategory;
        protected SiteLabel SiteLabel4;
        protected TextBox txtPrice;
        protected Literal ltrPriceCurrency;
        protected SiteLabel SiteLabel5;
        protected TextBox txtQuantity;
        protected SiteLabel SiteLabel8;
        protected TextBox txtSortRank1;
        protected SiteLabel SiteLabel9;
        protected TextBox txtSortRank2;
        protected SiteLabel SiteLabel7;
        protected UpdatePanel updImgDel;
        protected HtmlGenericControl divImage;
        protected System.Web.UI.WebControls.Image imgView;
        protected ImageButton btnDeleteImg;
        protected SiteLabel SiteLabelImage;
        protected Brettle.Web.NeatUpload.InputFile nuImageUrl;
        protected Brettle.Web.NeatUpload.ProgressBar progressBar;
        protected Label lblImageUrlError;
        protected UpdatePanel updImageDes;
        protected mojoGridView grImageDes;
        protected Label lblThemhinh;
        protected Literal ltrDetailImageDescription;
        protected Brettle.Web.NeatUpload.MultiFile multiImage;
        protected mojoButton btnAddMulti;
        protected Panel pnlTax;
        protected SiteLabel lblTaxClassGuid;
        protected DropDownList ddTaxClassGuid;
        protected SiteLabel lblIsVisible;
        protected CheckBox chkIsVisible;
        protected SiteLabel lblIsSpecial;
        protected CheckBox chkIsSpecial;
        protected SiteLabel SiteLabel3;
        protected CheckBox chkIsDonation;
        protected UpdateProgress updateProgress;
        protected UpdatePanel upProperty;
        protected Panel pnlProperty;
        protected SiteLabel SiteLabel6;
        protected EditorControl edDescription;
        protected HtmlGenericControl tabMeta;
        protected SiteLabel SiteLabel2;
        protected TextBox txtMetaDescription;
        protected SiteLabel SiteLabel10;
        protected TextBox txtMetaKeywords;
        protected SiteLabel lblAdditionalMetaTags;
        protected mojoHelpLink MojoHelpLink25;
        protected UpdatePanel updMetaLinks;
        protected mojoGridView grdMetaLinks;
        protected Button btnAddMetaLink;
        protected UpdateProgress prgMetaLinks;
        protected UpdatePanel upMeta;
        protected mojoGridView grdContentMeta;
        protected Button btnAddMeta;
        protected UpdateProgress prgMeta;
        protected mojoButton btnSave;
        protected mojoButton btnDelete;
        protected RequiredFieldValidator reqName;
        protected RequiredFieldValidator reqPrice;
        protected ValidationSummary vSummary;
        protected mojoLabel lblError;
        protected Panel pnlNoCategory;
        protected Literal ltrInfo;
        protected HyperLink hplAddCategory;
        protected CornerRounderBottom cbottom1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Page.EnableViewState = true;
            // The query values are read first because the permission check needs moduleId.
            LoadParams();
            if (!UserCanEditModule(moduleId))
            {
                SiteUtils.RedirectToAccessDeniedPage();
                return;
            }

            // LoadSettings sets store, config, siteUser and product. PopulateLabels reads config
            // for the tax panel, and PopulateControls needs store and product, so this call must
            // come first.
            LoadSettings();
            CheckCategory();
            PopulateLabels();
            // Also runs on postbacks, so the run-time property controls exist again before the
            // button click handlers fire.
            PopulateControls();
        }

        private void CheckCategory()
        {
            int count;
            // Only the count is used; the returned list is discarded. With no categories, the form
            // is replaced by pnlNoCategory, whose link (set in PopulateLabels) leads to the
            // category editor.
            repository.GeteStoreCategoriesByModuleID(moduleId, out count);
            if (count.Equals(0))
            {
                pnlNoCategory.Visible = true;
                pnlMain.Visible = false;
            }
            else
            {
                pnlMain.Visible = true;
                pnlNoCategory.Visible = false;
            }
        }

        /// <summary>
        /// Bundle form data into populate data for property
        /// </summary>
        private void BindProperties()
        {
            //Reset the list of properties according to the property value that either user has been choosed or database
            //Load all properties available from database

            GetProperties();

            // With no selected category, or no properties for it, there are no controls to fill.
            if (listProperties.Count <= 0)
            {
                return;
            }

            // Holds the values already stored for this product, one list for all properties. The
            // inner loop below picks out each property's values by PropertyGuid.
            List<ud_eStorePropertyValue> DBItems = dbPropertyValue.GetAllByProductGuid(product.Guid);
            List<ud_eStorePropertyValue> CategoryItems = new List<ud_eStorePropertyValue>();

            foreach (ud_eStoreProperty item in listProperties)
            {
                // Every stored value of this property across all products. Its distinct non-empty
                // texts become the choices in the text property's dropdown.
                CategoryItems = dbPropertyValue.GetAllByPropertyGuid(item.Guid);

                //get all property value and store it into form
                //if it is new product then set default value for all property
                if (product.Guid == Guid.Empty)
                {
                    switch (item.PropertyType)
                    {
                        case "TextBox":
                            //here what we need is a textbox and a dropdownlist
                            DropDownList ddl = pnlProperty.FindControl("ddl" + item.Guid) as DropDownList;
                            if (ddl != null)
                            {
                                foreach (ud_eStorePropertyValue propertyValue in CategoryItems)
                                {
                                    // Blank values are skipped and FindByText keeps one item per
                                    // text. For example, stored values "Red", "Red" and "Blue"
                                    // give two items.
                                    if (propertyValue.PropertyValue != string.Empty
                                        &&
                                        ddl.Items.FindByText(propertyValue.PropertyValue) == null)
                                    {
                                        ddl.Items.Add(new ListItem(propertyValue.PropertyValue));
                                    }
                                }
                            }
                            break;
                        case "CheckBox":
                            break;
                    }
                }

                // Only values whose PropertyGuid matches the current property are applied. The
                // others belong to other properties in the list.
                foreach (ud_eStorePropertyValue itemvalue in DBItems)
                {
                    if (itemvalue.PropertyGuid != item.Guid)
                    {
                        continue;
                    }
                    switch (item.PropertyType)
                    {
                        case "TextBox":
                            //here what we need is a textbox and a dropdownlist
                            TextBox txt = pnlProperty.FindControl("txt" + item.Guid) as TextBox;
                            if (txt != null)
                            {
                                txt.Text = itemvalue.PropertyValue;
                            }

                            DropDownList ddl = pnlProperty.FindControl("ddl" + item.Guid) as DropDownList;
                            if (ddl != null)
                            {
                                foreach (ud_eStorePropertyValue propertyValue in CategoryItems)
                                {
                                    if (propertyValue.PropertyValue != string.Empty
                                        &&
                                        ddl.Items.FindByText(propertyValue.PropertyValue) == null)
                                    {
                                        ddl.Items.Add(new ListItem(propertyValue.PropertyValue));
                                    }
                                }

                                if (ddl.Items.Count > 0)
                                {
                                    // An empty stored value leaves the dropdown's first item
                                    // selected. Otherwise the item whose text equals the stored
                                    // value is chosen, after ClearSelection, because a
                                    // DropDownList allows only one selected item.
                                    if (itemvalue.PropertyValue != string.Empty)
                                    {
                                        ddl.ClearSelection();
                                        ddl.Items.FindByText(itemvalue.PropertyValue).Selected = true;
                                    }
                                }
                            }
                            break;
                        case "CheckBox":
                            CheckBox chk = pnlProperty.FindControl("chk" + item.Guid) as CheckBox;
                            if (chk != null)
                            {
                                // SaveProperties stores checkbox values as bool.ToString(), which
                                // gives "True" or "False", and Convert.ToBoolean reads that form
                                // back.
                                chk.Checked = Convert.ToBoolean(itemvalue.PropertyValue);
                            }
                            break;
                        case "ComboBox":
                            //here what we have is a simple dropdownlist
                            //PropertyDef should be not null or empty
                            if (item.PropertyDef.Length > 0)
                            {
                                DropDownList ddl1 = pnlProperty.FindControl("ddl" + item.Guid) as DropDownList;
                                // A stored value no longer among the split PropertyDef items is not
                                // set (the .NET list throws on it); the first item stays selected.
                                if (ddl1 != null && ddl1.Items.FindByValue(itemvalue.PropertyValue) != null)
                                {
                                    ddl1.SelectedValue = itemvalue.PropertyValue;
                                }
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Bundle data into property value
        /// </summary>
        private void SaveProperties()
        {
            // Uses the category selected in the posted form. If the category was changed before
            // saving, values are stored for the new category's properties.
            GetProperties();

            if (listProperties.Count <= 0)
            {
                return;
            }

            // Every stored value of the product is removed first, and only the properties of the
            // current category are written back, so values of properties outside it are dropped.
            // Save calls this after product.Save, so a new product already has its Guid here.
            dbPropertyValue.DeleteByProductGuid(product.Guid);

            foreach (ud_eStoreProperty item in listProperties)
            {
                switch (item.PropertyType)
                {
                    case "TextBox":
                        //here what we need is a textbox and a dropdownlist

                        TextBox txt = pnlProperty.FindControl("txt" + item.Guid) as TextBox;
                        if (txt != null)
                        {
                            // The trimmed text is stored even when empty. For this type the
                            // dropdown's own selection is not stored; the client script from
                            // SetupScript only copies it into this box.
                            string strPropertyValue = txt.Text.Trim();
                            //Create new property
                            ud_eStorePropertyValue value = new ud_eStorePropertyValue
                            {
                                ModuleID = moduleId,
                                ProductGuid = product.Guid,
                                PropertyGuid = item.Guid,
                                PropertyValue = strPropertyValue
                            };
                            dbPropertyValue.Create(value);

                            //Update count for old property value
                            List<ud_eStorePropertyValue> colValue = dbPropertyValue.GetAllByValue(item.Guid, strPropertyValue);
                            dbPropertyValue.UpdateCountByValue(colValue, strPropertyValue);
                        }

                        break;
                    case "CheckBox":
                        CheckBox chk = pnlProperty.FindControl("chk" + item.Guid) as CheckBox;
                        if (chk != null)
                        {
                            // Gives "True" or "False", the form BindProperties converts back with
                            // Convert.ToBoolean.
                            string strPropertyValue = chk.Checked.ToString();
                            //Create new property
                            ud_eStorePropertyValue value = new ud_eStorePropertyValue
                            {
                                ModuleID = moduleId,
                                ProductGuid = product.Guid,
                                PropertyGuid = item.Guid,
                                PropertyValue = strPropertyValue
                            };
                            dbPropertyValue.Create(value);

                            //Update count for old property value
                            List<ud_eStorePropertyValue> colValue = dbPropertyValue.GetAllByValue(item.Guid, strPropertyValue);
                            dbPropertyValue.UpdateCountByValue(colValue, strPropertyValue);
                        }

                        break;
                    case "ComboBox":
                        //here what we have is a simple dropdownlist
                        //PropertyDef should be not null or empty

                        if (item.PropertyDef.Length > 0)
                        {
                            DropDownList ddl = pnlProperty.FindControl("ddl" + item.Guid) as DropDownList;
                            if (ddl != null)
                            {
                                // This is one of the PropertyDef items that PopulateProperties
                                // split on '|'. The list is rebuilt from PropertyDef on each
                                // request, so the posted choice matches one of those strings.
                                string strPropertyValue = ddl.SelectedValue;
                                //Create new property
                                ud_eStorePropertyValue value = new ud_eStorePropertyValue
                                {
                                    ModuleID = moduleId,
                                    ProductGuid = product.Guid,
                                    PropertyGuid = item.Guid,
                                    PropertyValue = strPropertyValue
                                };
                                dbPropertyValue.Create(value);

                                //Update count for old property value
                                List<ud_eStorePropertyValue> colValue = dbPropertyValue.GetAllByValue(item.Guid,
                                                                                                      strPropertyValue);
                                dbPropertyValue.UpdateCountByValue(colValue, strPropertyValue);
                            }
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Bundle GUI for properties
        /// </summary>
        private void PopulateProperties()
        {
            // Called on every request, postbacks included. Controls added at run time are not kept
            // between requests, so they must be re-created with the same IDs for posted values,
            // FindControl lookups and the update button's Click to reach them.
            GetProperties();

            if (listProperties.Count <= 0) return;

            // Even counts open a left column with clear: both, and odd counts open a right column,
            // so properties sit two per row. For example, counter 0 goes left, 1 goes right, and 2
            // starts a new row on the left.
            int intCounter = 0;
            foreach (ud_eStoreProperty item in listProperties)
            {
                // These literals write raw opening and closing div tags around each property's
                // controls. In the browser that makes a property's label, dropdown and text box
                // siblings only of each other, which the script from SetupScript depends on.
                Literal ltrBegin = new Literal
                {
                    Text = "<div style='float: left; width: 49%; clear: both;'>",
                    ID = "ltrBegin" + item.Guid
                };
                Literal ltrBeginRight = new Literal
                {
                    Text = "<div style='float: right; width: 49%;'>",
                    ID = "ltrBeginRight" + item.Guid
                };
                Literal ltrEnd = new Literal
                {
                    Text = "</div>",
                    ID = "ltrEnd" + item.Guid
                };

                switch (item.PropertyType)
                {
                    // Control IDs are "txt", "ddl" or "chk" followed by the property Guid.
                    // BindProperties, SaveProperties and ibtnUpdate_Click find the controls by
                    // exactly these names.
                    case "TextBox":

                        //here what we need is a textbox and a dropdownlist
                        var lbl = new Label
                        {
                            Text = item.Property,
                            ID = "lbl" + item.Guid,
                            CssClass = "settinglabel"
                        };
                        // The classes widedropdownlist and widetextbox are the selectors the
                        // script from SetupScript uses to copy a dropdown choice into the text box
                        // beside it.
                        var ddl = new DropDownList
                        {
                            ID = "ddl" + item.Guid,
                            CssClass = "widedropdownlist"
                        };
                        var txt = new TextBox
                        {
                            ID = "txt" + item.Guid,
                            CssClass = "widetextbox"
                        };

                        //Add button update all value
                        var ibtnUpdate = new ImageButton
                        {
                            ID = "ibtn" + item.Guid,
                            CssClass = "imagebutton",
                            ImageUrl = this.ImageSiteRoot + "/" + iconSetPath + "equalizer.png",
                            Width = 24,
                            ToolTip = Resources.eStoreResources.UpdateAllPropertyValue
                        };
                        // The button carries its property Guid in a rel attribute.
                        // ibtnUpdate_Click parses it to find the matching text box and dropdown.
                        ibtnUpdate.Attributes.Add("rel", item.Guid.ToString());
                        Utilities.AddConfirmButton(ibtnUpdate, Resources.eStoreResources.UpdateAllPropertyValue + "?");
                        // Attached on every rebuild, so the click raised by a postback finds a
                        // handler.
                        ibtnUpdate.Click += ibtnUpdate_Click;

                        //Add control to div
                        ControlCollection ctrl = pnlProperty.Controls;
                        if ((intCounter%2) == 0)
                        {
                            ctrl.Add(ltrBegin);
                        }
                        else
                        {
                            ctrl.Add(ltrBeginRight);
                        }

                        pnlProperty.Controls.Add(lbl);
                        pnlProperty.Controls.Add(ddl);
                        pnlProperty.Controls.Add(txt);
                        // The unit label is added only for properties with a non-empty Unit.
                        if (item.Unit.Length > 0)
                        {
                            var lblUnit = new Label
                            {
                                Text = " " + item.Unit,
                                ID = "lblUnit" + item.Guid,
                                CssClass = "unit"
                            };
                            pnlProperty.Controls.Add(lblUnit);
                        }
                        pnlProperty.Controls.Add(ibtnUpdate);
                        pnlProperty.Controls.Add(ltrEnd);

                        intCounter++;
                        break;
                    case "CheckBox":
                        var lblCheckBox = new Label
                        {
                            Text = item.Property,
                            ID = "lblCheckBox" + item.Guid,
                            CssClass = "settinglabel"
                        };
                        var chk = new CheckBox
                        {
                            ID = "chk" + item.Guid
                        };

                        ControlCollection ctrl1 = pnlProperty.Controls;
                        if ((intCounter%2) == 0)
                        {
                            ctrl1.Add(ltrBegin);
                        }
                        else
                        {
                            ctrl1.Add(ltrBeginRight);
                        }

                        pnlProperty.Controls.Add(lblCheckBox);
                        pnlProperty.Controls.Add(chk);
                        pnlProperty.Controls.Add(ltrEnd);

                        intCounter++;
                        break;
                    case "ComboBox":
                        //here what we have is a simple dropdownlist
                        //PropertyDef should be not null or empty
                        if (item.PropertyDef.Length > 0)
                        {
                            var lblComboBox = new Label
                            {
                                Text = item.Property,
                                ID = "lblComboBox" + item.Guid,
                                CssClass = "settinglabel"
                            };
                            var ddlComboBox = new DropDownList
                            {
                                ID = "ddl" + item.Guid,
                                CssClass = "ddlproperty"
                            };

                            //Populate with propertyDef
                            string[] strPropertyDef = item.PropertyDef.Split('|');
                            foreach (string t in strPropertyDef)
                            {
                                ddlComboBox.Items.Add(new ListItem(t));
                            }

                            //Add control to div
                            pnlProperty.Controls.Add(((intCounter % 2) != 0) ? ltrBeginRight : ltrBegin);
                            pnlProperty.Controls.Add(lblComboBox);
                            pnlProperty.Controls.Add(ddlComboBox);
                            pnlProperty.Controls.Add(ltrEnd);
                        }

                        // The counter advances even when PropertyDef is empty and nothing was
                        // added, so the next property starts in the other column.
                        intCounter++;
                        break;
                    // Any other PropertyType adds no controls and does not move the counter.
                    default:
                        break;
                }
            }
        }

        void ibtnUpdate_Click(object sender, ImageClickEventArgs e)
        {
            ImageButton ibtn = sender as ImageButton;
            if (ibtn == null)
            {
                return;
            }

            // The rel attribute holds a Guid written in PopulateProperties. Page_Load rebuilt the
            // property controls before this handler runs, so FindControl can see them.
            Guid propertyGuid = new Guid(ibtn.Attributes["rel"]);
            if (propertyGuid == Guid.Empty)
            {
                return;
            }

            TextBox txtProperty = pnlProperty.FindControl("txt" + propertyGuid) as TextBox;
            // Nothing happens when the text box is missing or blank.
            if (txtProperty == null || txtProperty.Text.Trim() == string.Empty)
            {
                return;
            }

            DropDownList ddlProperty = pnlProperty.FindControl("ddl" + propertyGuid) as DropDownList;
            if (ddlProperty == null)
            {
                return;
            }

            // StoreHelper receives the module, the property, the value selected in the dropdown
            // and the untrimmed text box text.
            StoreHelper.UpdatePropertyValueDuplicate(moduleId, propertyGuid, ddlProperty.SelectedValue, txtProperty.Text);
            // Redirecting to the same URL reloads the page, so the dropdowns are rebuilt from the
            // stored values after the change.
            WebUtils.SetupRedirect(this, Request.Url.ToString());
        }

        private void GetProperties()
        {
            // SelectedValue is the value of the lowest-index selected item, so when several
            // categories are chosen only the first in list order supplies the properties. With
            // nothing selected it is empty, and listProperties is left unchanged.
            if (lbCategory.SelectedValue != "")
            {
                //Get all properties regard to catgory
                catId = Int32.Parse(lbCategory.SelectedValue);
                listProperties = dbProperty.GetAllByCategoryID(catId);
            }
        }

        private void PopulateControls()
        {
            // No store means the module is not on the current page, so nothing is bound.
            if (store == null)
            {
                return;
            }

            // These bind once. On postbacks the list, grids and fields keep their state through
            // view state, and rebinding would overwrite the user's input.
            if (!Page.IsPostBack)
            {
                PopulateTaxClassList();
                PopulateProductControls();
                BindMeta();
                BindMetaLinks();

                PopulateRootCategories();

                LoadGridImage();
                SetupScript();
            }


            // Rebuilt each request after the category list exists, because GetProperties reads its
            // selection. On the first request, PopulateRootCategories above has just made that
            // selection.
            PopulateProperties();

            // Fills the rebuilt controls from the stored values of this product.
            BindProperties();

            if (productGuid == Guid.Empty)
            {
                btnDelete.Visible = false;
            }

            // product is set whenever store is, so this shows the current image of an existing
            // product and hides the preview when none is stored.
            if (product != null)
            {
                if (!string.IsNullOrEmpty(product.ImageUrl))
                {
                    divImage.Visible = true;
                    // ImageUrl holds only the generated file name returned by SaveImageUrl, so the
                    // configured images folder goes between the application root and the name.
                    imgView.ImageUrl = "~/" + ConfigurationManager.AppSettings["eStoreImagesFolder"] + product.ImageUrl;
                }
                else
                {
                    divImage.Visible = false;
                }
            }
        }

        private void SetupScript()
        {
            // Builds a jQuery startup script scoped to pnlProperty's client ID. PopulateControls
            // registers it only on the first request.
            StringBuilder script = new StringBuilder();
            script.Append("<script type='text/javascript'>");

            script.Append("$(document).ready(function(){");
            // For a new product, each empty wide text box takes the value of the dropdown beside
            // it, so the first suggested value becomes the default.
            if (productGuid == Guid.Empty)
            {
                script.Append("$('#" + pnlProperty.ClientID + " .widetextbox').each(function(){");
                script.Append("if($(this).val() == ''){");
                script.Append("var content = $(this).siblings('.widedropdownlist').val();");
                script.Append("$(this).val(content);");
                script.Append("}");
                script.Append("});");
            }

            // Delegated with live, so changing any property dropdown copies its value into the
            // text box in the same wrapping div.
            script.Append("$('#" + pnlProperty.ClientID + " .widedropdownlist').live('change', function(){");
            script.Append("$(this).siblings('.widetextbox').val($(this).val());");
            script.Append("});");

            script.Append("});");

            script.Append("</script>");

            // The fixed key keeps the script from being added twice within one request.
            if (!Page.ClientScript.IsStartupScriptRegistered(typeof(Page), "estoredefaulvaluescript"))
            {
                Page.ClientScript.RegisterStartupScript(typeof(Page), "estoredefaulvaluescript", script.ToString());
            }
        }

        private void PopulateRootCategories()
        {
            //Populate all root categories
            lbCategory.DataSource = repository.GeteStoreRootCategoriesByModuleID(moduleId, false);
            lbCategory.DataTextField = "Name";
            lbCategory.DataValueField = "CategoryID";
            // Root categories are bound with Name as text and CategoryID as value.
            // PopulateChildNode then inserts their descendants below each one.
            lbCategory.DataBind();

            PopulateChildNode(lbCategory);

            //Populate data for controls
            if (lbCategory.Items.Count > 0)
            {
                // A new product preselects the first category; an existing one reselects the
                // categories it was saved with.
                if (productGuid.Equals(Guid.Empty))
                {
                    lbCategory.SelectedIndex = 0;
                }
                else
                {
                    // Products saved with several categories have CategoriesID filled. Otherwise
                    // the single CategoryID is selected, if that category is still listed.
                    if (product.CategoriesID != string.Empty)
                    {
                        // CategoriesID holds IDs joined by ';', as built in Save; an ID no longer
                        // listed (its category was deleted) is skipped.
                        string[] strSelectedValues = product.CategoriesID.Split(';');

                        foreach (string str in strSelectedValues)
                        {
                            if (str != string.Empty && lbCategory.Items.FindByValue(str) != null)
                            {
                                lbCategory.Items.FindByValue(str).Selected = true;
                            }
                        }
                    }
                    else if (lbCategory.Items.FindByValue(product.CategoryID.ToString()) != null)
                    {
                        lbCategory.Items.FindByValue(product.CategoryID.ToString()).Selected = true;
                    }
                }
            }
        }

        private void PopulateChildNode(ListBox root)
        {
            // The loop bound is read again on each pass, so children inserted below an item are
            // visited later and get their own children. This builds the whole tree depth first,
            // with one repository query per listed category.
            for (int i = 0; i < root.Items.Count; i++)
            {
                List<ud_eStoreCategory> items = repository.GeteStoreChildCategoryByCatID(int.Parse(root.Items[i].Value), false);

                if (items.Count > 0)
                {
                    // The loop moves leading three-character dash groups into spaceApplied and
                    // then puts them back, so the text ends unchanged and spaceApplied holds the
                    // item's depth prefix. For example, "------Shirts" yields "------", and its
                    // children get nine dashes before their names.
                    string spaceApplied = string.Empty;
                    while (root.Items[i].Text.StartsWith("-"))
                    {
                        spaceApplied += root.Items[i].Text.Substring(0, 3);
                        root.Items[i].Text = root.Items[i].Text.Remove(0, 3);
                    }

                    root.Items[i].Text = spaceApplied + root.Items[i].Text;

                    foreach (ud_eStoreCategory item in items)
                    {
                        ListItem anitem = new ListItem
                                              {
                                                  Text = spaceApplied + "---" + item.Name,
                                                  Value = item.CategoryID.ToString()
                                              };
                        // Each child goes after the parent and the children before it, so they keep
                        // their saved order.
                        root.Items.Insert(root.Items.IndexOf(root.Items[i]) + 1 + items.IndexOf(item), anitem);
                    }
                }
            }
        }

        private void PopulateProductControls()
        {
            if (store == null)
            {
                return;
            }

            // Stays the add-new text for new products. For existing ones it becomes the edit
            // heading, with the name cut to 150 characters, and it is used as the last breadcrumb.
            string pageHeading = Resources.eStoreResources.ProductAddNewButton;

            //Populate string
            if (productGuid != Guid.Empty)
            {
                ltrTitle.Text = Resources.eStoreResources.ProductEditHeading + " - " + Utilities.CutString(product.Name, 150, string.Empty);
                // Overrides the add-new title that PopulateLabels set earlier in Page_Load.
                Title = SiteUtils.FormatPageTitle(siteSettings, ltrTitle.Text);
                pageHeading = ltrTitle.Text;

                #region Binding data

                txtName.Text = product.Name;

                // "0.##" drops trailing zeros and keeps at most two decimals, so 12.50 shows as
                // "12.5" and 12 as "12". It is formatted in the current culture, the same culture
                // Save parses with.
                txtPrice.Text = product.Price.ToString("0.##");

                edDescription.Text = product.Description;

                // Written in invariant form because Save parses sort ranks with
                // CultureInfo.InvariantCulture.
                txtSortRank1.Text = UIHelper.ToInvariantString(product.SortRank1);

                txtSortRank2.Text = UIHelper.ToInvariantString(product.SortRank2);
                txtMetaDescription.Text = product.MetaDescription;
                txtMetaKeywords.Text = product.MetaKeywords;
                // -1 means no per-order limit and shows as an empty box. Save turns an empty box
                // back into -1.
                txtQuantity.Text = product.MaxPerOrder == -1 ? string.Empty : product.MaxPerOrder.ToString();

                // PopulateTaxClassList ran just before this in PopulateControls, so the list holds
                // the site's tax classes. An unknown Guid leaves the default selection.
                ListItem item = ddTaxClassGuid.Items.FindByValue(product.TaxClassGuid.ToString());
                if (item != null)
                {
                    ddTaxClassGuid.ClearSelection();
                    item.Selected = true;
                }

                chkIsVisible.Checked = product.IsVisible;
                chkIsSpecial.Checked = product.IsSpecial;
                chkIsDonation.Checked = product.IsDonation;

                #endregion
            }

            //Show at breadcumbs
            if (Master != null)
            {
                // Only when the master page has a control named Breadcrumbs is it cast and given
                // crumbs for the dashboard, the product list and the current heading.
                Control ctrlBreadcrumbs = Master.FindControl("Breadcrumbs");
                if (ctrlBreadcrumbs != null)
                {
                    BreadcrumbsControl ctlBreadcrumbs = (BreadcrumbsControl)ctrlBreadcrumbs;
                    ctlBreadcrumbs.ForceShowBreadcrumbs = true;
                    ctlBreadcrumbs.AddedCrumbs = "<a href='" + SiteRoot
                                    + "/eStore/AdminDashboard.aspx?pageid=" + pageId + "&mid=" + moduleId + "' class='selectedcrumb'>" + Resources.eStoreResources.StoreManagerHeading + "</a> > <a href='" + SiteRoot
                                    + "/eStore/AdminProduct.aspx?pageid=" + pageId + "&mid=" + moduleId + "'>" + Resources.eStoreResources.ProductAdministrationLink + "</a> > <a class='unselectedcrumb'>" + pageHeading + "</a>";
                }
            }
        }

        private void PopulateTaxClassList()
        {
            using (IDataReader reader = TaxClass.GetBySite(siteSettings.SiteGuid))
            {
                // The reader is closed when the using block ends, so the binding has to finish
                // inside it.
                ddTaxClassGuid.DataSource = reader;
                ddTaxClassGuid.DataBind();
            }
        }

        private bool Save()
        {
            if (store == null)
            {
                return false;
            }

            // New products get creation data. An existing product keeps the instance LoadSettings
            // loaded, so fields not set below keep their stored values.
            if (productGuid.Equals(Guid.Empty))
            {
                product = new Product
                {
                    Created = DateTime.UtcNow, 
                    CreatedBy = 
                        siteUser.UserGuid, 
                        CreatedFromIP = SiteUtils.GetIP4Address()
                };
            }

            // Subscribed before product.Save, so a ContentChanged raised during the save reaches
            // the search index builder.
            if (config.IndexProductsInSearch)
            {
                product.ContentChanged += product_ContentChanged;
            }
            
            product.Name = txtName.Text;
            product.Description = edDescription.Text;
            product.StoreGuid = store.Guid;
            product.IsVisible = chkIsVisible.Checked;
            product.IsSpecial = chkIsSpecial.Checked;
            product.IsDonation = chkIsDonation.Checked;
            product.MetaDescription = txtMetaDescription.Text;
            product.MetaKeywords = txtMetaKeywords.Text;

            // An empty meta description or keywords field falls back to the product name.
            if (product.MetaDescription == string.Empty)
            {
                product.MetaDescription = txtName.Text;
            }

            if (product.MetaKeywords == string.Empty)
            {
                product.MetaKeywords = txtName.Text;
            }

            // An empty quantity is stored as -1, as is unparsable text; PopulateProductControls
            // shows -1 as an empty box.
            int quantity = -1;
            if (txtQuantity.Text == string.Empty)
            {
                quantity = -1;
            }
            else
            {
                // Text that does not parse means no limit, as an empty box does.
                if (!Int32.TryParse(txtQuantity.Text, out quantity)) quantity = -1;
            }

            product.MaxPerOrder = quantity;

            // Sort ranks are parsed with the invariant culture; if a parse fails, the old rank
            // stays.
            if (Int32.TryParse(txtSortRank1.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out intSortRank1))
            {
                product.SortRank1 = intSortRank1;
            }

            if (Int32.TryParse(txtSortRank2.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out intSortRank2))
            {
                product.SortRank2 = intSortRank2;
            }

            decimal productPrice = 0;
            // Parsed as IsValidForSave checks it, with currency styles, so a price with the currency
            // symbol keeps its value.
            Decimal.TryParse(txtPrice.Text, NumberStyles.Currency, currencyCulture, out productPrice);
            product.Price = productPrice;

            // An empty tax selection leaves TaxClassGuid unchanged.
            if (!string.IsNullOrEmpty(ddTaxClassGuid.SelectedValue))
            {
                Guid taxClassGuid = new Guid(ddTaxClassGuid.SelectedValue);
                product.TaxClassGuid = taxClassGuid;
            }


            product.LastModified = DateTime.UtcNow;
            product.LastModifiedBy = siteUser.UserGuid;
            product.LastModifiedFromIP = SiteUtils.GetIP4Address();
            // In single-selection mode only CategoryID changes; CategoriesID keeps its stored
            // value.
            if (lbCategory.SelectionMode == ListSelectionMode.Single)
            {
                product.CategoryID = Int32.Parse(lbCategory.SelectedValue);
            }
            else
            {
                // For example, selecting items 5 and 9 gives CategoryID 5 and CategoriesID "5;9;",
                // which is trimmed below to "5;9". An item with value "0" is never counted. With
                // nothing selected, CategoriesID becomes empty and CategoryID keeps its value.
                bool firstSelected = true;
                product.CategoriesID = string.Empty;
                foreach (ListItem li in lbCategory.Items)
                {
                    if ((li.Selected) && (li.Value != "0" /* Select A Category*/))
                    {
                        if (firstSelected)
                        {
                            product.CategoryID = Int32.Parse(li.Value);

                            firstSelected = false;
                        }

                        product.CategoriesID += li.Value + ";";
                    }
                }

                // The trailing separator exists only if at least one category was appended.
                if (product.CategoriesID.Contains(";"))
                {
                    product.CategoriesID = product.CategoriesID.Remove(product.CategoriesID.Length - 1);
                }
            }

            // A friendly URL is made only when a named product has no Url yet. The flag delays
            // creating its record until the product has a Guid.
            bool hasCreatedFriendlyUrl = false;
            if ((product.Url.Length == 0)&&(txtName.Text.Length > 0))
            {
                product.Url = "/"
                    + SiteUtils.SuggestFriendlyUrl(Utilities.CutString(txtName.Text, 150, string.Empty), siteSettings);

                hasCreatedFriendlyUrl = true;
            }

            string tmpUrl;

            // A failed image save stops here, before anything is stored; lblImageUrlError already
            // holds the reason.
            if (!SaveImageUrl(out tmpUrl))
            {
                return false;
            }

            // No upload gives an empty name, so the current ImageUrl stays.
            if (!tmpUrl.Equals(string.Empty))
            {
                product.ImageUrl = tmpUrl;
            }

            if (product.Save())
            {
                // productGuid now points at the saved product, whether it is new or not.
                productGuid = product.Guid;
                if(hasCreatedFriendlyUrl)
                {
                    // The record links the URL, with its slashes removed, to the product detail
                    // page. PageGuid is the product Guid, which btnDelete_Click uses to remove the
                    // record.
                    FriendlyUrl furl = new FriendlyUrl
                    {
                        SiteId = siteSettings.SiteId,
                        SiteGuid= siteSettings.SiteGuid,
                        PageGuid = product.Guid,
                        Url = product.Url.Replace("/", string.Empty),
                        RealUrl = "~/eStore/ProductDetail.aspx?pageid=" + UIHelper.ToInvariantString(pageId)
                            + "&mid=" + UIHelper.ToInvariantString(moduleId)
                            +"&Product=" + product.Guid
                        };
                    furl.Save();
                }
            }

            // Indexing is queued whether or not product.Save succeeded.
            SiteUtils.QueueIndexing();
            
            // SaveImageDescription returns true in every path; files that fail are skipped one by
            // one.
            if (!SaveImageDescription(product.Guid))
            {
                return false;
            }

            // Property values are written last because SaveProperties needs product.Guid and
            // deletes the existing values first.
            SaveProperties();
            // After a successful save the page returns to the product list for this page and
            // module.
            WebUtils.SetupRedirect(this, GetReturnUrl());

            return true;
        }

        void product_ContentChanged(object sender, ContentChangedEventArgs e)
        {
            // When no provider is registered under this name, the change is not indexed.
            IndexBuilderProvider builder = IndexBuilderManager.Providers["eStoreProductIndexBuilderProvider"];
            if (builder != null)
            {
                builder.ContentChangedHandler(sender, e);
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (productGuid == Guid.Empty) { return; }

            // The index removal is raised with IsDeleted set and a freshly loaded product as
            // sender. This happens before Product.Delete, while the record can still be loaded.
            if (config.IndexProductsInSearch)
            {
                Product p = new Product(productGuid);
                ContentChangedEventArgs args = new ContentChangedEventArgs
                {
                    IsDeleted = true
                };
                product_ContentChanged(p, args);
            }
            
            // Removes the friendly URL that Save created under the product's Guid, then the
            // product itself, then queues indexing.
            mojoPortal.Business.FriendlyUrl.DeleteByPageGuid(productGuid);
            Product.Delete(productGuid);
            SiteUtils.QueueIndexing();
            WebUtils.SetupRedirect(this, GetReturnUrl());
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Only validators in the "Product" group run. IsValidForSave then checks that the
            // price parses.
            Page.Validate("Product");
            if (!Page.IsValid || !IsValidForSave())
            {
                return;
            }

            if (Save())
            {
                // The application cache is cleared only when Save returned true.
                Utilities.ClearApplicationCache(Cache);
            }
        }

        private bool IsValidForSave()
        {
            decimal priceVal;
            // NumberStyles.Currency accepts the culture's currency symbol, group separators and
            // sign forms. In en-US, for example, "$1,234.50" passes as 1234.50.
            if (!decimal.TryParse(txtPrice.Text, NumberStyles.Currency, currencyCulture, out priceVal))
            {
                lblError.Text = Resources.eStoreResources.ProductPriceInvalidMessage;
                return false;
            }

            return true;
        }

        private void BindMeta()
        {
            if (productGuid == Guid.Empty) { return; }
            if (store == null) { return; }

            // The product is reloaded and its StoreGuid compared with the current store, so meta
            // of another store's product is not bound.
            Product p = new Product(productGuid);
            if (p.StoreGuid != store.Guid) { return; }

            List<ContentMeta> meta = metaRepository.FetchByContent(p.Guid);
            grdContentMeta.DataSource = meta;
            grdContentMeta.DataBind();

            // Shows the add button again after an add was cancelled, saved or deleted.
            btnAddMeta.Visible = true;
        }

        private void grdContentMeta_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (productGuid == Guid.Empty) { return; }
            if (store == null) { return; }

            Product p = new Product(productGuid);
            if (p.StoreGuid != store.Guid) { return; }

            string strGuid = e.CommandArgument.ToString();
            // Only a 36-character argument, the hyphenated Guid form, is accepted.
            if (strGuid.Length != 36) { return; }

            Guid rowGuid = new Guid(strGuid);

            ContentMeta meta = metaRepository.Fetch(rowGuid);
            if (meta == null) { return; }

            switch (e.CommandName)
            {
                case "MoveUp":
                    // The rank moves by 3, and then ResortMeta renumbers the product's meta rows.
                    // Any other command name still saves and resorts.
                    meta.SortRank -= 3;
                    break;

                case "MoveDown":
                    meta.SortRank += 3;
                    break;

                default:
                    break;
            }

            metaRepository.Save(meta);
            List<ContentMeta> metas = metaRepository.FetchByContent(p.Guid);
            metaRepository.ResortMeta(metas);

            // The compiled meta string stored on the product is rebuilt from the rows after each
            // change, so it stays in step with the grid.
            p.CompiledMeta = metaRepository.GetMetaString(p.Guid);
            p.Save();

            BindMeta();
            upMeta.Update();

        }

        private void grdContentMeta_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (productGuid == Guid.Empty) { return; }
            if (store == null) { return; }

            Product p = new Product(productGuid);
            if (p.StoreGuid != store.Guid) { return; }

            GridView g = (GridView)sender;
            // The data key of the clicked row is the Guid of the ContentMeta to delete.
            Guid rowGuid = new Guid(g.DataKeys[e.RowIndex].Value.ToString());

            metaRepository.Delete(rowGuid);
            p.CompiledMeta = metaRepository.GetMetaString(p.Guid);
            p.Save();

            // Shows column 2 again in case btnAddMeta_Click hid it.
            grdContentMeta.Columns[2].Visible = true;
            BindMeta();
            upMeta.Update();

        }

        private void grdContentMeta_RowEditing(object sender, GridViewEditEventArgs e)
        {
            GridView g = (GridView)sender;
            g.EditIndex = e.NewEditIndex;
            BindMeta();

            // After rebinding, the edit row's delete button gets a JavaScript confirm showing the
            // delete warning.
            Button btnDelete = (Button)g.Rows[e.NewEditIndex].Cells[1].FindControl("btnDeleteMeta");
            if (btnDelete != null)
            {
                btnDelete.Attributes.Add("OnClick",
                                        "return confirm('" + Resources.eStoreResources.ContentMetaDeleteWarning + "');");
            }

            upMeta.Update();
        }

        private void grdContentMeta_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            GridView g = (GridView)sender;
            // Only matters while a row is in edit mode.
            if (g.EditIndex > -1)
            {
                if (e.Row.RowType == DataControlRowType.DataRow)
                {
                    DropDownList ddDirection = (DropDownList)e.Row.Cells[1].FindControl("ddDirection");
                    if (ddDirection != null)
                    {
                        if (e.Row.DataItem is ContentMeta)
                        {
                            // The direction dropdown is preset to the row's stored Dir when that
                            // value is in its list.
                            ListItem itemDir = ddDirection.Items.FindByValue(((ContentMeta)e.Row.DataItem).Dir);
                            if (itemDir != null)
                            {
                                ddDirection.ClearSelection();
                                itemDir.Selected = true;
                            }
                        }
                    }

                    // The placeholder row from btnAddMeta_Click is bound from a DataTable, not a
                    // ContentMeta. It has no record to delete, so its button is hidden.
                    if (!(e.Row.DataItem is ContentMeta))
                    {
                        Button btnDelete = (Button)e.Row.Cells[1].FindControl("btnDeleteMeta");
                        if (btnDelete != null)
                        {
                            btnDelete.Visible = false;
                        }
                    }


                }
            }
        }

        private void grdContentMeta_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            if (productGuid == Guid.Empty) { return; }
            if (store == null) { return; }

            Product p = new Product(productGuid);
            if (p.StoreGuid != store.Guid) { return; }

            GridView g = (GridView)sender;
            Guid rowGuid = new Guid(g.DataKeys[e.RowIndex].Value.ToString());

            TextBox txtName = (TextBox)g.Rows[e.RowIndex].Cells[1].FindControl("txtName");
            TextBox txtScheme = (TextBox)g.Rows[e.RowIndex].Cells[1].FindControl("txtScheme");
            TextBox txtLangCode = (TextBox)g.Rows[e.RowIndex].Cells[1].FindControl("txtLangCode");
            DropDownList ddDirection = (DropDownList)g.Rows[e.RowIndex].Cells[1].FindControl("ddDirection");
            TextBox txtMetaContent = (TextBox)g.Rows[e.RowIndex].Cells[1].FindControl("txtMetaContent");
            
            ContentMeta m;
            // An empty key marks the placeholder row from btnAddMeta_Click, so a new ContentMeta
            // is made with the next sort rank and the store's module Guid. Otherwise the stored
            // row is fetched.
            if (rowGuid != Guid.Empty)
            {
                m = metaRepository.Fetch(rowGuid);

            }
            else
            {
                m = new ContentMeta();
                if (siteUser != null)
                {
                    m.CreatedBy = siteUser.UserGuid;
                }

                m.SortRank = metaRepository.GetNextSortRank(p.Guid);
                m.ModuleGuid = store.ModuleGuid;

            }

            // If the fetch finds nothing, nothing is saved, but edit mode is still closed below.
            if (m != null)
            {
                m.SiteGuid = siteSettings.SiteGuid;
                m.ContentGuid = p.Guid;
                m.Dir = ddDirection.SelectedValue;
                m.LangCode = txtLangCode.Text;
                m.MetaContent = txtMetaContent.Text;
                m.Name = txtName.Text;
                m.Scheme = txtScheme.Text;
                if (siteUser != null)
                {
                    m.LastModBy = siteUser.UserGuid;
                }

                metaRepository.Save(m);
                p.CompiledMeta = metaRepository.GetMetaString(p.Guid);
                p.Save();
            }

            // Leaving edit mode, showing column 2 and rebinding return the grid to its plain list.
            g.EditIndex = -1;
            grdContentMeta.Columns[2].Visible = true;
            BindMeta();
            upMeta.Update();

        }

        private void grdContentMeta_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            // Cancelling a placeholder row also works, because BindMeta rebinds from stored rows
            // only.
            grdContentMeta.EditIndex = -1;
            grdContentMeta.Columns[2].Visible = true;
            BindMeta();
            upMeta.Update();
        }

        private void btnAddMeta_Click(object sender, EventArgs e)
        {
            // The table has the columns the grid binds for a ContentMeta and one row with an empty
            // Guid. Binding it with EditIndex 0 opens a blank edit row, which RowUpdating saves as
            // a new record.
            DataTable dt = new DataTable();
            dt.Columns.Add("Guid", typeof(Guid));
            dt.Columns.Add("SiteGuid", typeof(Guid));
            dt.Columns.Add("ModuleGuid", typeof(Guid));
            dt.Columns.Add("ContentGuid", typeof(Guid));
            dt.Columns.Add("Name", typeof(String));
            dt.Columns.Add("Scheme", typeof(String));
            dt.Columns.Add("LangCode", typeof(String));
            dt.Columns.Add("Dir", typeof(String));
            dt.Columns.Add("MetaContent", typeof(String));
            dt.Columns.Add("SortRank", typeof(Int32));

            DataRow dr = dt.NewRow();
            dr["Guid"] = Guid.Empty;
            dr["SiteGuid"] = siteSettings.SiteGuid;
            dr["ModuleGuid"] = Guid.Empty;
            dr["ContentGuid"] = Guid.Empty;
            dr["Name"] = string.Empty;
            dr["Scheme"] = string.Empty;
            dr["LangCode"] = string.Empty;
            dr["Dir"] = string.Empty;
            dr["MetaContent"] = string.Empty;
            dr["SortRank"] = 3;
            dt.Rows.Add(dr);

            grdContentMeta.EditIndex = 0;
            grdContentMeta.DataSource = dt.DefaultView;
            grdContentMeta.DataBind();
            // Column 2 and the add button stay hidden until an update, delete or cancel rebinds
            // through BindMeta.
            grdContentMeta.Columns[2].Visible = false;
            btnAddMeta.Visible = false;
            upMeta.Update();
        }

        private void BindMetaLinks()
        {
            if (productGuid == Guid.Empty) { return; }
            if (store == null) { return; }

            Product p = new Product(productGuid);
            if (p.StoreGuid != store.Guid) { return; }

            // Meta links are bound under the same product and store checks as BindMeta.
            List<ContentMetaLink> links = metaRepository.FetchLinksByContent(p.Guid);
            grdMetaLinks.DataSource = links;
            grdMetaLinks.DataBind();

            btnAddMetaLink.Visible = true;
        }

        private void btnAddMetaLink_Click(object sender, EventArgs e)
        {
            // Same placeholder approach as btnAddMeta_Click, with the link columns Rel, Href and
            // HrefLang.
            DataTable dt = new DataTable();
            dt.Columns.Add("Guid", typeof(Guid));
            dt.Columns.Add("SiteGuid", typeof(Guid));
            dt.Columns.Add("ModuleGuid", typeof(Guid));
            dt.Columns.Add("ContentGuid", typeof(Guid));
            dt.Columns.Add("Rel", typeof(String));
            dt.Columns.Add("Href", typeof(String));
            dt.Columns.Add("HrefLang", typeof(String));
            dt.Columns.Add("SortRank", typeof(Int32));

            DataRow dr = dt.NewRow();
            dr["Guid"] = Guid.Empty;
            dr["SiteGuid"] = siteSettings.SiteGuid;
            dr["ModuleGuid"] = Guid.Empty;
            dr["ContentGuid"] = Guid.Empty;
            dr["Rel"] = string.Empty;
            dr["Href"] = string.Empty;
            dr["HrefLang"] = string.Empty;
            dr["SortRank"] = 3;
            dt.Rows.Add(dr);

            grdMetaLinks.Columns[2].Visible = false;
            grdMetaLinks.EditIndex = 0;
            grdMetaLinks.DataSource = dt.DefaultView;
            grdMetaLinks.DataBind();

            btnAddMetaLink.Visible = false;
            updMetaLinks.Update();
        }

        private void grdMetaLinks_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            GridView g = (GridView)sender;
            if (g.EditIndex > -1)
            {
                if (e.Row.RowType == DataControlRowType.DataRow)
                {
                    // A placeholder row bound from the DataTable is not a ContentMetaLink, so its
                    // delete button is hidden.
                    if (!(e.Row.DataItem is ContentMetaLink))
                    {
                        Button btnDelete = (Button)e.Row.Cells[1].FindControl("btnDeleteMetaLink");
                        if (btnDelete != null)
                        {
                            btnDelete.Visible = false;
                        }
                    }

                }
            }
        }

        private void grdMetaLinks_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (productGuid == Guid.Empty) { return; }
            if (store == null) { return; }

            Product p = new Product(productGuid);
            if (p.StoreGuid != store.Guid) { return; }

            GridView g = (GridView)sender;
            Guid rowGuid = new Guid(g.DataKeys[e.RowIndex].Value.ToString());

            // After the link is deleted, the compiled meta is rebuilt and the product saved, as
            // for meta rows.
            metaRepository.DeleteLink(rowGuid);
            p.CompiledMeta = metaRepository.GetMetaString(p.Guid);
            p.Save();

            g.Columns[2].Visible = true;
            BindMetaLinks();
            updMetaLinks.Update();
        }

        private void grdMetaLinks_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            grdMetaLinks.EditIndex = -1;
            grdMetaLinks.Columns[2].Visible = true;
            BindMetaLinks();
            updMetaLinks.Update();
        }

        private void grdMetaLinks_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            if (productGuid == Guid.Empty) { return; }
            if (store == null) { return; }

            Product p = new Product(productGuid);
            if (p.StoreGuid != store.Guid) { return; }

            GridView g = (GridView)sender;
            Guid rowGuid = new Guid(g.DataKeys[e.RowIndex].Value.ToString());

            TextBox txtRel = (TextBox)g.Rows[e.RowIndex].Cells[1].FindControl("txtRel");
            TextBox txtHref = (TextBox)g.Rows[e.RowIndex].Cells[1].FindControl("txtHref");
            TextBox txtHrefLang = (TextBox)g.Rows[e.RowIndex].Cells[1].FindControl("txtHrefLang");
            
            ContentMetaLink m;
            // An empty key marks the placeholder row from btnAddMetaLink_Click and creates a link
            // with the next link sort rank. Otherwise the stored link is fetched.
            if (rowGuid != Guid.Empty)
            {
                m = metaRepository.FetchLink(rowGuid);

            }
            else
            {
                m = new ContentMetaLink();
                if (siteUser != null)
                {
                    m.CreatedBy = siteUser.UserGuid;
                }

                m.SortRank = metaRepository.GetNextLinkSortRank(p.Guid);
                m.ModuleGuid = store.ModuleGuid;

            }

            if (m != null)
            {
                m.SiteGuid = siteSettings.SiteGuid;
                m.ContentGuid = p.Guid;
                m.Rel = txtRel.Text;
                m.Href = txtHref.Text;
                m.HrefLang = txtHrefLang.Text;
                if (siteUser != null)
                {
                    m.LastModBy = siteUser.UserGuid;
                }

                metaRepository.Save(m);
                p.CompiledMeta = metaRepository.GetMetaString(p.Guid);
                p.Save();
            }

            g.EditIndex = -1;
            grdMetaLinks.Columns[2].Visible = true;
            BindMetaLinks();
            updMetaLinks.Update();
        }

        private void grdMetaLinks_RowEditing(object sender, GridViewEditEventArgs e)
        {
            GridView g = (GridView)sender;
            g.EditIndex = e.NewEditIndex;
            BindMetaLinks();

            // The key is read from the rebound grid. An empty key means a placeholder row, whose
            // delete button is hidden.
            Guid rowGuid = new Guid(g.DataKeys[g.EditIndex].Value.ToString());

            Button btnDelete = (Button)g.Rows[e.NewEditIndex].Cells[1].FindControl("btnDeleteMetaLink");
            if (btnDelete != null)
            {
                btnDelete.Attributes.Add("OnClick",
                                        "return confirm('" + Resources.eStoreResources.ContentMetaLinkDeleteWarning + "');");

                if (rowGuid == Guid.Empty)
                {
                    btnDelete.Visible = false;
                }
            }

            updMetaLinks.Update();
        }

        private void grdMetaLinks_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (productGuid == Guid.Empty) { return; }
            if (store == null) { return; }

            Product p = new Product(productGuid);
            if (p.StoreGuid != store.Guid) { return; }

            string strGuid = e.CommandArgument.ToString();
            // Only a 36-character argument, the hyphenated Guid form, is accepted.
            if (strGuid.Length != 36) { return; }

            Guid rowGuid = new Guid(strGuid);

            ContentMetaLink link = metaRepository.FetchLink(rowGuid);
            if (link == null) { return; }

            switch (e.CommandName)
            {
                case "MoveUp":
                    // The rank moves by 3, and ResortMeta, called with the link list, renumbers
                    // the links.
                    link.SortRank -= 3;
                    break;

                case "MoveDown":
                    link.SortRank += 3;
                    break;

                default:
                    break;
            }

            metaRepository.Save(link);
            List<ContentMetaLink> links = metaRepository.FetchLinksByContent(p.Guid);
            metaRepository.ResortMeta(links);

            p.CompiledMeta = metaRepository.GetMetaString(p.Guid);
            p.Save();

            BindMetaLinks();
            updMetaLinks.Update();

        }

        private bool SaveImageDescription(Guid pGuid)
        {
            // Each uploaded file goes through SaveImageFile. If it is written, it gets a
            // DBProductImage record for this module and product with its generated file name; the
            // third argument passed is null.
            if (multiImage.Files.Length > 0)
            {
                DBProductImage dbPP = new DBProductImage();
                foreach (var file in multiImage.Files)
                {
                    // Empty slots in the upload list are skipped.
                    if (file == null || file.FileName == null || file.FileName.Length <= 0) //No file uploaded
                    {
                        continue;

                    }

                    string tmpUrl;

                    // A file that fails is skipped without stopping the others; its message stays
                    // in lblImageUrlError.
                    if (!SaveImageFile(file, out tmpUrl))
                    {
                        continue;
                    }

                    dbPP.Create(moduleId, pGuid, null, tmpUrl);
                }
            }
            return true;
        }

        //Save image and return its file name for store in database
        private bool SaveImageFile(Brettle.Web.NeatUpload.UploadedFile file, out string fileName)
        {
            string directory
                = HttpContext.Current.Server.MapPath("~/" + ConfigurationManager.AppSettings["eStoreImagesFolder"]);
            // The images folder is created on first use.
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            bool success = false;
            System.Drawing.Image img = null;
            int thumbWidth = 0;
            int thumbHeight = 0;
            fileName = string.Empty;
            try
            {
                string fileExt = Path.GetExtension(file.FileName);
                // ContentLength / 1024 is integer division before the conversion to double, so
                // 1,500 bytes count as 1 KB and 1,023 bytes as 0.
                double fileLengthInKB = file.ContentLength / 1024;

                if (!Utilities.IsValidFileExtension(fileExt, "AllowedImageFileExtensions"))
                {
                    lblImageUrlError.Text = Resources.eStoreResources.ImageUrlErrorFileExtension;
                    return false;
                }

                //Check valid file size
                if (!Utilities.IsValidFileSize(fileLengthInKB, "AllowedImageSize"))
                {
                    lblImageUrlError.Text = Resources.eStoreResources.ImageUrlErrorFileSize
                                            +
                                            ConfigurationManager.AppSettings[
                                                "AllowedImageSize"]
                                            + " KB";
                    return false;
                }

                //Get file name
                string fileFolderPath
                    =
                    Server.MapPath("~/" + ConfigurationManager.AppSettings[
                                   "eStoreImagesFolder"]);
                // A Guid with its hyphens removed and uppercased gives a 32-character base name.
                // The thumbnail is saved as name + "_t" + extension and the main image as name +
                // extension.
                string fileGuid = Guid.NewGuid().ToString().Replace("-", "").ToUpper();

                //Save file thumbnail
                // The image reads from its stream for its whole life; both are released in finally.
                img = System.Drawing.Image.FromStream(file.InputStream);

                int thumbMaxWidth;
                // A missing or non-numeric setting leaves that maximum at 0.
                int.TryParse(ConfigurationManager.AppSettings["eStoreImageMaxThumbnailWidth"], out thumbMaxWidth);
                int thumbMaxHeight;
                int.TryParse(ConfigurationManager.AppSettings["eStoreImageMaxThumbnailHeight"], out thumbMaxHeight);
                int imageMaxWidth;
                int.TryParse(ConfigurationManager.AppSettings["eStoreImageMaxWidth"], out imageMaxWidth);
                int imageMaxHeight;
                int.TryParse(ConfigurationManager.AppSettings["eStoreImageMaxHeight"], out imageMaxHeight);

                // ResizeImage fills thumbWidth and thumbHeight from the maximums and the original
                // size. A resulting height of 0 makes the code save at the original size instead.
                Utilities.ResizeImage(ref thumbWidth, ref thumbHeight, thumbMaxWidth, thumbMaxHeight,
                                      img.Width, img.Height);
                fileName = fileFolderPath + fileGuid + "_t" + fileExt;
                if (thumbHeight != 0)
                {
                    using (var image = new Bitmap(img, thumbWidth, thumbHeight))
                    {
                        // RawFormat keeps the uploaded image's format, so a PNG upload is saved as
                        // PNG.
                        image.Save(fileName, img.RawFormat);
                    }
                }
                else
                {
                    using (var image = new Bitmap(img, img.Width, img.Height))
                    {
                        image.Save(fileName, img.RawFormat);
                    }
                }

                //Save file image
                Utilities.ResizeImage(ref thumbWidth, ref thumbHeight, imageMaxWidth, imageMaxHeight,
                                      img.Width, img.Height);
                fileName = fileFolderPath + fileGuid + fileExt;

                if (thumbHeight != 0)
                {
                    using (var image = new Bitmap(img, thumbWidth, thumbHeight))
                    {
                        image.Save(fileName, img.RawFormat);
                    }
                }
                else
                {
                    using (var image = new Bitmap(img, img.Width, img.Height))
                    {
                        image.Save(fileName, img.RawFormat);
                    }
                }

                // Only the bare name is returned; DBProductImage stores it and
                // DeleteImageFromServerByName later rebuilds the paths from it.
                fileName = fileGuid + fileExt;
                // Only reaching this line makes the method return true. Any exception before it is
                // swallowed and gives false without setting an error message.
                success = true;
            }
            catch
            {
            }
            finally
            {
                if (img != null) { img.Dispose(); file.InputStream.Close(); }
            }

            return success;
        }

        private void PopulateLabels()
        {
            lblThemhinh.Text = Resources.eStoreResources.ImageDetail;
            ltrDetailImageDescription.Text = Resources.eStoreResources.ImageDescriptionDetail;
            btnAddMulti.Text = Resources.eStoreResources.AddImage;
            // btnSave is added as a trigger of the upload progress bar, so uploads sent with a
            // save show progress.
            progressBar.AddTrigger(btnSave);

            // Add-new title and heading; PopulateProductControls, which runs later, overwrites
            // them for an existing product.
            Title = SiteUtils.FormatPageTitle(siteSettings, Resources.eStoreResources.ProductAddNewButton);
            ltrTitle.Text = Resources.eStoreResources.ProductAddNewButton;
            btnSave.Text = Resources.eStoreResources.ProductUpdateButton;
            btnDelete.Text = Resources.eStoreResources.ProductDeleteButton;
            btnDelete.Attributes.Add("OnClick",
                                     "return confirm('" + Resources.eStoreResources.ProductDeleteWarning + "');");

            btnDeleteImg.ImageUrl = base.ImageSiteRoot + "/Data/SiteImages/delete.gif";

            edDescription.WebEditor.ToolBar = ToolBar.FullWithTemplates;
            edDescription.WebEditor.Height = Unit.Parse("200px");

            if (!Page.IsPostBack)
            {
                // Set on the first request only, so a posted price is not reset to 0.
                txtPrice.Text = 0.ToString();
            }

            ltrPriceCurrency.Text = Resources.eStoreResources.PriceSymbol;

            reqName.ErrorMessage = Resources.eStoreResources.ProductNameRequired;
            reqPrice.ErrorMessage = Resources.eStoreResources.ProductPriceRequired;

            btnAddMeta.Text = Resources.eStoreResources.AddMetaButton;
            // Header texts are set by column index, matching the indexes the handlers use when
            // hiding and showing column 2.
            grdContentMeta.Columns[0].HeaderText = string.Empty;
            grdContentMeta.Columns[1].HeaderText = Resources.eStoreResources.ContentMetaNameLabel;
            grdContentMeta.Columns[2].HeaderText = Resources.eStoreResources.ContentMetaMetaContentLabel;

            btnAddMetaLink.Text = Resources.eStoreResources.AddMetaLinkButton;
            grdMetaLinks.Columns[0].HeaderText = string.Empty;
            grdMetaLinks.Columns[1].HeaderText = Resources.eStoreResources.ContentMetaRelLabel;
            grdMetaLinks.Columns[2].HeaderText = Resources.eStoreResources.ContentMetaMetaHrefLabel;

            // Before any upload, the error label lists the allowed extensions and the maximum size
            // from app settings. SaveImageUrl and SaveImageFile replace it with a specific error.
            lblImageUrlError.Text
                =
                Resources.eStoreResources.ImageUrlErrorLabel
                + ConfigurationManager.AppSettings["AllowedImageFileExtensions"]
                + " -- " +
                Resources.
                    eStoreResources.
                    ImageUrlErrorLabelFileSize + ConfigurationManager.AppSettings["AllowedImageSize"]
                + " KB";
            ltrInfo.Text = Resources.eStoreResources.NoCategoryWarning;
            hplAddCategory.Text = Resources.eStoreResources.ContinueButton;
            hplAddCategory.NavigateUrl = SiteRoot
                                         + "/eStore/AdminCategoryEdit.aspx?pageid=" + UIHelper.ToInvariantString(pageId)
                                         + "&mid=" + UIHelper.ToInvariantString(moduleId);

            // config must already be loaded here, which LoadSettings does earlier in Page_Load.
            pnlTax.Visible = config.UseTaxSystem;

            litContentTab.Text = "<a href='#tabContent'>" + Resources.eStoreResources.ContentTab + "</a>";
        }


        private string GetReturnUrl()
        {
            // The product list for the same page and module; both save and delete redirect here.
            return SiteRoot + "/eStore/AdminProduct.aspx?pageid=" + UIHelper.ToInvariantString(pageId)
                   + "&mid=" + UIHelper.ToInvariantString(moduleId);
        }

        private void LoadSettings()
        {
            // Store and module settings load only when the current page contains the module.
            // Otherwise store stays null and the page binds nothing.
            if (CurrentPage.ContainsModule(moduleId))
            {
                store = StoreHelper.GetStore();
                
                Hashtable settings = ModuleSettings.GetModuleSettings(moduleId);
                config = new eStoreConfiguration(settings);
            }
            try
            {
                SiteUtils.SetFormAction(Page, Request.RawUrl);
            }
            catch (MissingMethodException)
            {
                //SetFormAction method may be missing if a custom control attempts to
                //override the FormAction property and doesn't provide an override for
                //SetFormAction
            }
            siteUser = SiteUtils.GetCurrentSiteUser();

            WebUtils.GetApplicationRoot();

            // The offset and time zone are kept for GetBeginDate.
            timeOffset = SiteUtils.GetUserTimeOffset();
            timeZone = SiteUtils.GetUserTimeZone();

            if (store == null)
            {
                return;
            }
            // For Guid.Empty this builds an empty product, which Save replaces. When store is
            // null, product stays null.
            product = new Product(productGuid);
        }

        private void LoadParams()
        {
            pageId = WebUtils.ParseInt32FromQueryString("pageid", pageId);
            moduleId = WebUtils.ParseInt32FromQueryString("mid", moduleId);
            // Product carries the Guid of the product to edit; without it the page adds a new
            // product.
            productGuid = WebUtils.ParseGuidFromQueryString("Product", productGuid);
        }

        protected string GetBeginDate(object o)
        {
            //Get string local time
            if (o == null || o.ToString() == string.Empty)
            {
                if (timeZone == null)
                {
                    // user hasn't adjusted time, get local time from web server
                    return DateTime.UtcNow.AddHours(timeOffset).ToString("g");
                }

                return DateTimeHelper.ToLocalTime(DateTime.UtcNow, timeZone).ToString("g");
            }
            else if (o is DateTime)
            {
                return timeZone == null
                    ? ((DateTime)o).AddHours(timeOffset).ToString("g")
                    : DateTimeHelper.ToLocalTime((DateTime)o, timeZone).ToString("g");
            }

            return o.ToString();
        }

        #region Image folder

        private bool SaveImageUrl(out string fileName)
        {
            string directory
                = HttpContext.Current.Server.MapPath("~/" + ConfigurationManager.AppSettings["eStoreImagesFolder"]);
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            bool success = false;
            System.Drawing.Image img = null;
            int thumbWidth = 0;
            int thumbHeight = 0;
            fileName = string.Empty;
            try
            {
                //Check valid params
                if (nuImageUrl.HasFile && nuImageUrl.ContentLength > 0)
                {
                    string fileExt = Path.GetExtension(nuImageUrl.FileName);
                    // Integer division again: 1,500 bytes count as 1 KB.
                    double fileLengthInKB = nuImageUrl.ContentLength / 1024;

                    if (!Utilities.IsValidFileExtension(fileExt, "AllowedImageFileExtensions"))
                    {
                        lblImageUrlError.Text = Resources.eStoreResources.ImageUrlErrorFileExtension;
                        return false;
                    }

                    //Check valid file size
                    if ( !Utilities.IsValidFileSize( fileLengthInKB, "AllowedImageSize" ) )
                    {
                        lblImageUrlError.Text = Resources.eStoreResources.ImageUrlErrorFileSize
                            +
                            ConfigurationManager.AppSettings[
                                "AllowedImageSize"]
                                + " KB";
                        return false;
                    }

                    //Get file name
                    string fileFolderPath
                        =
                        Server.MapPath("~/" + ConfigurationManager.AppSettings[
                            "eStoreImagesFolder"] );
                    string fileGuid = Guid.NewGuid().ToString().Replace("-", "").ToUpper();

                    //Save file thumbnail
                    // The image reads from its stream for its whole life; both are released in finally.
                    img = System.Drawing.Image.FromStream(nuImageUrl.FileContent);

                    int imageMaxWidth;
                    int.TryParse(ConfigurationManager.AppSettings["eStoreImageMaxWidth"], out imageMaxWidth);
                    int imageMaxHeight;
                    int.TryParse(ConfigurationManager.AppSettings["eStoreImageMaxHeight"], out imageMaxHeight);
                    int thumbMaxWidth;
                    int.TryParse(ConfigurationManager.AppSettings["eStoreImageMaxThumbnailWidth"], out thumbMaxWidth);
                    int thumbMaxHeight;
                    int.TryParse(ConfigurationManager.AppSettings["eStoreImageMaxThumbnailHeight"], out thumbMaxHeight);
                    Utilities.ResizeImage(ref thumbWidth, ref thumbHeight, thumbMaxWidth, thumbMaxHeight,
                                          img.Width, img.Height);
                    fileName = fileFolderPath + fileGuid + "_t" + fileExt;
                    if (thumbHeight != 0)
                    {
                        using (var image = new Bitmap(img, thumbWidth, thumbHeight))
                        {
                            image.Save(fileName, img.RawFormat);
                        }
                    }
                    else
                    {
                        using (var image = new Bitmap(img, img.Width, img.Height))
                        {
                            image.Save(fileName, img.RawFormat);
                        }
                    }

                    //Save file image
                    Utilities.ResizeImage(ref thumbWidth, ref thumbHeight, imageMaxWidth, imageMaxHeight,
                                          img.Width, img.Height);
                    fileName = fileFolderPath + fileGuid + fileExt;

                    if (thumbHeight != 0)
                    {
                        using (var image = new Bitmap(img, thumbWidth, thumbHeight))
                        {
                            image.Save(fileName, img.RawFormat);
                        }
                    }
                    else
                    {
                        using (var image = new Bitmap(img, img.Width, img.Height))
                        {
                            image.Save(fileName, img.RawFormat);
                        }
                    }

                    //Delete old image
                    if (!product.ImageUrl.Equals(string.Empty))
                    {
                        DeleteImageFromServer();
                    }

                    fileName = fileGuid + fileExt;
                    success = true;
                }
                else
                {
                    success = true;
                }
            }
            catch (Exception ex)
            {
                // The exception message is shown in the error label, and the false result makes
                // Save stop before storing anything.
                lblImageUrlError.Visible = true;
                lblImageUrlError.Text = ex.Message;
            }
            finally
            {
                if (img != null) { img.Dispose(); nuImageUrl.FileContent.Close(); }
            }

            return success;
        }

        private void DeleteImageFromServer()
        {
            string fileFolderPath = Request.PhysicalApplicationPath
             + ConfigurationManager.AppSettings["eStoreImagesFolder"] + product.ImageUrl;
            // Forward slashes become backslashes to form a Windows file path.
            fileFolderPath = fileFolderPath.Replace("/", "\\");

            // Inserts "_t" before the last dot to match the thumbnail naming, so "AB12.jpg" gives
            // "AB12_t.jpg". Files that do not exist are skipped.
            string fileFolderPath_t
                = fileFolderPath.Substring(0, fileFolderPath.LastIndexOf(".")) + "_t" +
                  fileFolderPath.Substring(fileFolderPath.LastIndexOf("."));

            if (File.Exists(fileFolderPath_t))
            {
                File.Delete(fileFolderPath_t);
            }

            if (File.Exists(fileFolderPath))
            {
                File.Delete(fileFolderPath);
            }
        }

        private void btnDeleteImg_Click(object sender, ImageClickEventArgs e)
        {
            if (product == null)
            {
                product = new Product(productGuid);
            }

            // Deletes both files, hides the preview and saves the product with an empty ImageUrl
            // straight away, without waiting for the Save button.
            DeleteImageFromServer();
            divImage.Visible = false;
            product.ImageUrl = "";
            product.Save();
        }
        #endregion

        protected override void OnPreInit(EventArgs e)
        {
            // Set before base.OnPreInit runs; the editor is set up after it.
            AllowSkinOverride = true;
            base.OnPreInit(e);
            SiteUtils.SetupEditor(edDescription);
        }

        protected override void OnInit(EventArgs e)
        {
            LoadSideContent(false, false, true, true);

            base.OnInit(e);

            // Handlers are wired on every request because delegates are not kept between requests.
            // The run-time update buttons get theirs in PopulateProperties.
            Load += Page_Load;
            btnSave.Click += btnSave_Click;
            btnDelete.Click += btnDelete_Click;

            SuppressPageMenu();
            SuppressGoogleAds();

            grdContentMeta.RowCommand += grdContentMeta_RowCommand;
            grdContentMeta.RowEditing += grdContentMeta_RowEditing;
            grdContentMeta.RowUpdating += grdContentMeta_RowUpdating;
            grdContentMeta.RowCancelingEdit += grdContentMeta_RowCancelingEdit;
            grdContentMeta.RowDeleting += grdContentMeta_RowDeleting;
            grdContentMeta.RowDataBound += grdContentMeta_RowDataBound;
            btnAddMeta.Click += btnAddMeta_Click;

            grdMetaLinks.RowCommand += grdMetaLinks_RowCommand;
            grdMetaLinks.RowEditing += grdMetaLinks_RowEditing;
            grdMetaLinks.RowUpdating += grdMetaLinks_RowUpdating;
            grdMetaLinks.RowCancelingEdit += grdMetaLinks_RowCancelingEdit;
            grdMetaLinks.RowDeleting += grdMetaLinks_RowDeleting;
            grdMetaLinks.RowDataBound += grdMetaLinks_RowDataBound;
            btnAddMetaLink.Click += btnAddMetaLink_Click;

            btnDeleteImg.Click += btnDeleteImg_Click;

            grImageDes.RowDataBound += grImageDes_RowDataBound;
            grImageDes.RowCommand += grImageDes_RowCommand;

            lbCategory.SelectedIndexChanged += lbCategory_SelectedIndexChanged;
        }

        void lbCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Posted list data loads before Load, so Page_Load has already rebuilt the property
            // controls for the new selection. This only refreshes the update panel that shows
            // them.
            upProperty.Update();
        }

        void grImageDes_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // Only DeleteItem is handled; its argument holds the DBProductImage Guid.
            if (e.CommandName.Equals("DeleteItem"))
            {
                DeleteImageDescription(e);
                updImageDes.Update();
            }
        }

        private void DeleteImageDescription(GridViewCommandEventArgs e)
        {
            DBProductImage dbPP = new DBProductImage();
            var guid = new Guid(e.CommandArgument.ToString());
            // The stored file name is read before the record is deleted, because the files on disk
            // are found through it.
            string fname = dbPP.GetOne(guid).ImageUrl;
            DeleteImageFromServerByName(fname);
            dbPP.Delete(guid);
            LoadGridImage();

        }

        private void LoadGridImage()
        {
            DBProductImage dbPP = new DBProductImage();
            // product is set here, because PopulateControls returns early when store, and so
            // product, is missing.
            grImageDes.DataSource = dbPP.GetAllByProductGuid(product.Guid);
            grImageDes.DataBind();
        }

        private void DeleteImageFromServerByName(string fname)
        {
            string fileFolderPath = Request.PhysicalApplicationPath
             + ConfigurationManager.AppSettings["eStoreImagesFolder"] + fname;
            // Same path rules as DeleteImageFromServer, applied to a given file name instead of
            // the product's main image.
            fileFolderPath = fileFolderPath.Replace("/", "\\");

            string fileFolderPath_t
                = fileFolderPath.Substring(0, fileFolderPath.LastIndexOf(".")) + "_t" +
                  fileFolderPath.Substring(fileFolderPath.LastIndexOf("."));

            if (File.Exists(fileFolderPath_t))
            {
                File.Delete(fileFolderPath_t);
            }

            if (File.Exists(fileFolderPath))
            {
                File.Delete(fileFolderPath);
            }
        }

        void grImageDes_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Only data rows have a delete button to get the confirmation prompt.
            if (e.Row.RowType != DataControlRowType.DataRow) return;
            ImageButton btndel = e.Row.FindControl("btnDeleteImgdes") as ImageButton;
            Utilities.AddConfirmButton(btndel, Resources.eStoreResources.ConfirmDelete);
        }
    }
}
