/*
 * Shows a product summary and a form that emails a link to that product to one or more addresses.
 * Each request runs Page_Load: LoadSettings reads the query string and loads the module settings,
 * current user, product and property definitions, then PopulateLabels sets the texts and
 * PopulateControls fills the product fields. OnInit wires the Load and send-button handlers and
 * configures the captcha from site settings. On a valid post, btnSendNow_Click queues one email
 * task per semicolon-separated address. It then redirects to the same URL with s=c, and the next
 * non-postback load shows a confirmation alert.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Security;
using System.Security.Permissions;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using log4net;
using log4net.Config;
using mojoPortal.Business;
using mojoPortal.Business.WebHelpers;
using mojoPortal.Net;
using mojoPortal.Web;
using mojoPortal.Web.Framework;
using mojoPortal.Web.UI;
using eStore.UI;
using eStore.Business;
using eStore.Helpers;
using Resources;

namespace eStore.UI
{
    public partial class EmailToFriendPage : mojoPortal.Web.mojoBasePage
    {
        #region Local Params

        /// <summary>
        /// Read from the "pageid" query value in LoadSettings; -1 is kept when the value is absent.
        /// </summary>
        protected int pageId = -1;
        protected int moduleId = -1;

        protected Store store;
        protected GeoCountry storeCountry;
        protected Cart cart;
        protected SiteUser siteUser;
        /// <summary>
        /// Starts as a default configuration and is replaced in LoadSettings by one built from the
        /// module settings. Members that read it, such as ShowPriceSetting, need LoadSettings to
        /// have run first.
        /// </summary>
        private eStoreConfiguration config = new eStoreConfiguration();
        /// <summary>
        /// Property definitions for the module, filled in LoadSettings. BindProperties renders only
        /// these and skips any product value whose property is not in this list.
        /// </summary>
        private List<ud_eStoreProperty> listProperties = new List<ud_eStoreProperty>();
        private readonly DBPropertyValue repositoryPropertyValues = new DBPropertyValue();
        private readonly DBProperty repositoryProperty = new DBProperty();

        protected DataTable tblCountryList;
        /// <summary>
        /// Holds the "s" query value. The redirect at the end of btnSendNow_Click sets it to "c"
        /// for the next request.
        /// </summary>
        private string mode = string.Empty;
        protected ArrayList checkoutErrors;
        
        protected CultureInfo currencyCulture;
        protected double timeOffset;
        protected TimeZoneInfo timeZone;

        /// <summary>
        /// Taken from the "g" query value and used both to load the product and to fetch its
        /// property values.
        /// </summary>
        private Guid productGuid;
        private Product product;
        private static readonly ILog log = LogManager.GetLogger(typeof(EmailToFriendPage));


        #endregion

        /// <summary>
        /// Set in PopulateLabels from the same SiteUtils call that fills the timeZone field in
        /// LoadSettings.
        /// </summary>
        protected TimeZoneInfo TimeZone { get; set; }

        protected Double TimeOffset { get; set; }



        /// <summary>
        /// The order matters: PopulateControls reads product, config and listProperties, which
        /// LoadSettings assigns, so LoadSettings must run before it.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // only available for logged users
            if (!Request.IsAuthenticated)
            {
                // Anonymous visitors are sent to the login page, because sending mail uses the
                // signed-in user's name and email.
                SiteUtils.RedirectToLoginPage(this);
            }

            LoadSettings();
            PopulateLabels();
            PopulateControls();

            // The alert appears only on a plain GET that carries s=c, which is the request
            // produced by the redirect after a send. Postbacks on that page do not show it again.
            if (!IsPostBack)
            {
                if (mode == "c")
                {
                    Response.Write("<script>alert('" + eStoreResources.SendEmailDone + "');</script>");
                }
            }

        }
        private void PopulateControls()
        {
            // The price is formatted with currencyCulture, which LoadSettings sets to the current
            // culture. The literal stays hidden unless the module setting enables prices.
            ltrPrice.Text = "<span class='discountprice'>" + StoreHelper.FormatPrice(product.Price.ToString(), currencyCulture) + "</span>";
            ltrPrice.Visible = config.ShowPriceSetting;
            lblName.Text = product.Name;
            // MaxPerOrder of -1 always means Available. Otherwise, 0 or below shows not available,
            // 1 to 3 shows nearly not available with the count, and above 3 shows Available. For
            // example, 2 gives the nearly-not-available text followed by " (2)", while -1 or 10
            // give Available.
            lblStatus.Text = product.MaxPerOrder <= 0 && product.MaxPerOrder != -1 ? "<span class='realprice'>" + eStoreResources.ProductStatusNotAvailable + "</span>" : product.MaxPerOrder <= 3 && product.MaxPerOrder != -1 ? "<span class='realprice rstextdecoration'>" + eStoreResources.ProductStatusNearlyNotAvailable + " (" + product.MaxPerOrder + ")</span>" : eStoreResources.ProductStatusAvailable;
            lblCategory.Text = product.CategoryName;
            if (!String.IsNullOrEmpty(product.ImageUrl))
            {
                // The image URL joins ImageSiteRoot, the eStoreImagesFolder app setting and the
                // value GetRealImageUrl returns for the stored path. Both the inline image and the
                // dialog image use the same URL.
                imgProduct.ImageUrl = ImageSiteRoot + "/" + ConfigurationManager.AppSettings["eStoreImagesFolder"] + ud_Utilities.Utilities.GetRealImageUrl(product.ImageUrl);
                imgProductDialog.ImageUrl = ImageSiteRoot + "/" + ConfigurationManager.AppSettings["eStoreImagesFolder"] + ud_Utilities.Utilities.GetRealImageUrl(product.ImageUrl);
                // The dialog title is set only when the product has its own image.
                pnlProductDialog.Attributes["title"] = product.Name;
            }
            else
            {
                // With no stored image, both images point to no-image.jpg in the same folder.
                imgProduct.ImageUrl = ImageSiteRoot + "/" + ConfigurationManager.AppSettings["eStoreImagesFolder"] + "no-image.jpg";
                imgProductDialog.ImageUrl = ImageSiteRoot + "/" + ConfigurationManager.AppSettings["eStoreImagesFolder"] + "no-image.jpg";
            }
            BindProperties();
        }
        /// <summary>
        /// For each property definition, scans all of this product's values and renders those that
        /// belong to it and are not empty. A match adds an optional name label, a value label and,
        /// when a unit is set, a unit label to the panel its Position selects. The cost grows with
        /// definitions times values.
        /// </summary>
        private void BindProperties()
        {
            if (listProperties.Count > 0)
            {
                List<ud_eStorePropertyValue> listPropertyValues = repositoryPropertyValues.GetAllByProductGuid(productGuid);
                foreach (ud_eStoreProperty itemProperty in listProperties)
                {
                    // A CSS class suffix made from the property name: ConvertToUnsign output,
                    // lowercased, with spaces removed. It is appended to the fixed prefixes
                    // "name", "value" and "unit".
                    string classNameBasedOnPropertyName = ud_Utilities.Utilities.ConvertToUnsign(itemProperty.Property).ToLower().Replace(" ", string.Empty);
                    foreach (ud_eStorePropertyValue itemPropertyValue in listPropertyValues)
                    {
                        if (itemPropertyValue.PropertyGuid == itemProperty.Guid && itemPropertyValue.PropertyValue.Length > 0)
                        {
                            // Position is compared as an exact, case-sensitive string. Any value
                            // other than "Top Left" or "Top Right" renders nothing.
                            switch (itemProperty.Position)
                            {
                                case "Top Left":
                                    if (itemProperty.ShowPropertyName)
                                    {
                                        Label propertyName = new Label
                                        {
                                            ID = "lblPropertyName" + itemProperty.Guid,
                                            Text = itemProperty.Property,
                                            CssClass = "propertyname name" + classNameBasedOnPropertyName
                                        };
                                        pnlPropertyTopLeft.Controls.Add(propertyName);
                                    }
                                    Label propertyValue = new Label
                                    {
                                        ID = "lblPropertyValue" + itemProperty.Guid,
                                        Text = itemPropertyValue.PropertyValue,
                                        CssClass = "propertyvalue value" + classNameBasedOnPropertyName
                                    };
                                    pnlPropertyTopLeft.Controls.Add(propertyValue);
                                    // The unit label is added only when the definition has a
                                    // non-empty Unit.
                                    if (itemProperty.Unit.Length > 0)
                                    {
                                        Label propertyUnit = new Label
                                        {
                                            ID = "lblPropertyUnit" + itemProperty.Guid,
                                            Text = itemProperty.Unit,
                                            CssClass = "propertyunit unit" + classNameBasedOnPropertyName
                                        };
                                        pnlPropertyTopLeft.Controls.Add(propertyUnit);
                                    }
                                    break;
                                case "Top Right":
                                    if (itemProperty.ShowPropertyName)
                                    {
                                        Label propertyName = new Label
                                        {
                                            ID = "lblPropertyName" + itemProperty.Guid,
                                            Text = itemProperty.Property,
                                            CssClass = "propertyname name" + classNameBasedOnPropertyName
                                        };
                                        pnlPropertyTopRight.Controls.Add(propertyName);
                                    }
                                    Label propertyValueTopRight = new Label
                                    {
                                        ID = "lblPropertyValue" + itemProperty.Guid,
                                        Text = itemPropertyValue.PropertyValue,
                                        CssClass = "propertyvalue value" + classNameBasedOnPropertyName
                                    };
                                    pnlPropertyTopRight.Controls.Add(propertyValueTopRight);
                                    if (itemProperty.Unit.Length > 0)
                                    {
                                        Label propertyUnit = new Label
                                        {
                                            ID = "lblPropertyUnit" + itemProperty.Guid,
                                            Text = itemProperty.Unit,
                                            CssClass = "propertyunit unit" + classNameBasedOnPropertyName
                                        };
                                        pnlPropertyTopRight.Controls.Add(propertyUnit);
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Fills the page title, module header, button and field captions from eStoreResources. It
        /// also stores the user's time offset and zone in the properties.
        /// </summary>
        private void PopulateLabels()
        {
            moduleTitle.Header = eStoreResources.EmailToFriendLabel;
            Title = SiteUtils.FormatPageTitle(siteSettings, eStoreResources.EmailToFriendLabel);

            TimeOffset = SiteUtils.GetUserTimeOffset();
            TimeZone = SiteUtils.GetUserTimeZone();

            btnSendNow.Text = eStoreResources.SendNow;

            ltrEmailTo.Text = eStoreResources.EmailTo;
            // The description is appended after a single space, so both texts appear in one
            // caption.
            ltrEmailTo.Text += " " + eStoreResources.EmailToDescription;
            ltrMessage.Text = eStoreResources.EmailMessage;
            ltrEmailPlace.Text = eStoreResources.EmailToFriendLabel;
            ltrProductInfo.Text = eStoreResources.ProductInfo;

            ltrCaptcha.Text = eStoreResources.Captcha;

        }

        /// <summary>
        /// Reads the query string and loads everything the rest of the page depends on. Page_Load
        /// calls it first on every request, including postbacks.
        /// </summary>
        private void LoadSettings()
        {
            pageId = WebUtils.ParseInt32FromQueryString("pageid", pageId);
            moduleId = WebUtils.ParseInt32FromQueryString("mid", true, moduleId);
            productGuid = WebUtils.ParseGuidFromQueryString("g", productGuid);

            mode = WebUtils.ParseStringFromQueryString("s", mode);

            // The settings of the module named by "mid" feed config, and config's panel flags
            // choose which side panes load.
            Hashtable settings = ModuleSettings.GetModuleSettings(moduleId);
            config = new eStoreConfiguration(settings);

            LoadSideContent(config.ShowLeftPanelSetting, config.ShowRightPanelSetting, config.ShowTopPanelSetting, config.ShowBottomPanelSetting, config.ShowCenterPanelSetting);
            storeCountry = new GeoCountry(siteSettings.DefaultCountryGuid);

            siteUser = SiteUtils.GetCurrentSiteUser();

            timeOffset = SiteUtils.GetUserTimeOffset();
            timeZone = SiteUtils.GetUserTimeZone();

            currencyCulture = CultureInfo.CurrentCulture;

            // The store is loaded only when the current page holds this module; otherwise store
            // stays null.
            if (CurrentPage.ContainsModule(moduleId))
            {
                store = StoreHelper.GetStore();
            }

            // Loaded from the GUID taken from "g". PopulateControls and the send handler both read
            // it.
            product = new Product(productGuid);

            listProperties = repositoryProperty.GetAll(moduleId);

        }


        /// <summary>
        /// base.OnInit runs before the handlers are wired. moduleId is still its initial -1 at this
        /// point, because LoadSettings runs later in Page_Load, so the captcha control ID comes out
        /// as "captcha-1".
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            base.OnInit(e);
            this.Load += new System.EventHandler(this.Page_Load);
            btnSendNow.Click += new System.EventHandler(this.btnSendNow_Click);
            captcha.ProviderName = siteSettings.CaptchaProvider;
            captcha.Captcha.ControlID = "captcha" + moduleId;
            captcha.RecaptchaPrivateKey = siteSettings.RecaptchaPrivateKey;
            captcha.RecaptchaPublicKey = siteSettings.RecaptchaPublicKey;
        }

        /// <summary>
        /// Page.IsValid covers the page's validators, including the captcha. On failure the page
        /// simply re-renders.
        /// </summary>
        private void btnSendNow_Click(object sender, EventArgs e)
        {
            if (!Page.IsValid) { return; }

            // The template is filled by String.Format with nine values: recipient, sender email,
            // site name, message text, product URL, image URL, product name, formatted price and
            // site root.
            string messageTemplate = ResourceHelper.GetMessageTemplate(currencyCulture, "EmailToFriend.config");
            SmtpSettings smtpSettings = SiteUtils.GetSmtpSettings();
            // The subject is formatted with the sender's display name and the site name.
            string emailToFriendSubject = String.Format(eStoreResources.EmailToSubject, siteUser.Name, SiteInfo.SiteName);
            string htmlMessage = String.Empty;

            string emailFromAlias = siteUser.Name;
            string emailFrom = siteUser.Email;
            string emailBcc = String.Empty;

            string emailTo = txtEmailTo.Text;// email to friend

            string productImageUrl = String.Empty;
            string siteRoot = WebUtils.GetSiteRoot();
            try
            {
                // When the To field is empty, nothing is queued, but execution still reaches the
                // redirect with s=c.
                if (emailTo != String.Empty)
                {
                    string[] addresses = emailTo.Split(';');
                    foreach (string member in addresses)
                    {
                        // This URL uses siteRoot and the raw stored ImageUrl, not GetRealImageUrl
                        // as in PopulateControls. It is rebuilt on every iteration with the same
                        // result.
                        if (!String.IsNullOrEmpty(product.ImageUrl))
                        {
                            productImageUrl = siteRoot + "/" + ConfigurationManager.AppSettings["eStoreImagesFolder"] + product.ImageUrl;
                        }
                        else
                        {
                            productImageUrl = siteRoot + "/" + ConfigurationManager.AppSettings["eStoreImagesFolder"] + "no-image.jpg";
                        }
                        htmlMessage = String.Format(messageTemplate,
                            member,
                            siteUser.Email,
                            base.SiteInfo.SiteName,
                            txtMessage.Text,
                            base.SiteRoot + product.Url,
                            productImageUrl,
                            product.Name,
                            StoreHelper.FormatPrice(product.Price.ToString(), currencyCulture),
                            base.SiteRoot
                        );

                        // Each recipient gets a separate task, from the user's email with the
                        // user's name as alias. The text and HTML bodies are the same formatted
                        // string, and BCC is empty.
                        EmailMessageTask task = new EmailMessageTask(smtpSettings);
                        task.EmailFrom = emailFrom;
                        task.EmailTo = member;
                        task.EmailBcc = emailBcc;
                        task.EmailFromAlias = emailFromAlias;
                        task.Subject = emailToFriendSubject;
                        task.TextBody = htmlMessage;
                        task.HtmlBody = htmlMessage;
                        task.SiteGuid = siteSettings.SiteGuid;
                        task.PreferredEncoding = "utf-8";
                        // The task is queued, and then the task runner is started or resumed after
                        // each queued message.
                        task.QueueTask();
                        //start the task runner
                        WebTaskManager.StartOrResumeTasks();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and the method returns before the redirect, so no
                // confirmation is shown.
                log.Error(ex);
                return;
            }
            // "&s=c" is appended with '&', which relies on the request URL already having a query
            // string. The following GET then sets mode to "c" and shows the alert.
            WebUtils.SetupRedirect(this, Request.Url + "&s=c");
        }
    }
}
