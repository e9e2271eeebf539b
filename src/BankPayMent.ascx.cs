/*
 * Runs the bank-transfer payment step of checkout as a module control. It reads page, module and
 * cart ids from the query string and shows the cart's products and subtotal. Unless the module's
 * transporter setting is on, it also shows the bank list and payment date fields. On submit it
 * builds an HTML confirmation email from the entered business details and the cart rows and sends
 * it over SMTP; in transporter mode a second copy goes to the site address. Any send failure sets
 * a shared flag, and the cart is emptied and the visitor redirected only when no send failed.
 */
using System;
using System.Net;
using System.Net.Mail;
using System.Configuration;
using System.Text;
using System.Globalization;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using mojoPortal.Web.UI;
using mojoPortal.Web;
using eStore.Business;
using eStore.Helpers;
using mojoPortal.Web.Framework;
using mojoPortal.Business.WebHelpers;
using mojoPortal.Business;
using mojoPortal.Web.Controls;
using mojoPortal.Net;
using ud_Utilities;

namespace eStore.UI
{
    /// <summary>
    /// usercontrol for Checkout Step1 
    /// </summary>
    public partial class BankPayMent : SiteModuleControl
    {
        protected Store store;
        protected ud_eStoreCart cart;
        protected SiteUser siteUser;
        protected CultureInfo currencyCulture = CultureInfo.CurrentCulture;
        /// <summary>
        /// Holds defaults until LoadSettings rebuilds it from the module's Settings on every
        /// request, so handlers that run after Load see the module's values.
        /// </summary>
        protected eStoreConfiguration config = new eStoreConfiguration();
        private readonly string iconSetPath = ConfigurationManager.AppSettings["IconSetPath"];
        protected int pageId = -1;
        protected int moduleId = -1;
        private eStore.Business.eStoreDB repository = new eStore.Business.eStoreDB();
        /// <summary>
        /// Passed to ParseGuidFromQueryString as the fallback when LoadParams finds no usable cart
        /// parameter.
        /// </summary>
        protected Guid cartguid = new Guid("F3B0B6BC-CEE0-4B01-8B65-0DB5F8241737");
        /// <summary>
        /// Set by SendMail when a send throws and read by btnFeedBack_Click after the confirm-email
        /// methods return; it starts false on each request because ASP.NET creates the control anew
        /// for every request.
        /// </summary>
        private bool mailFailed = false;

        #region OnInit
        override protected void OnInit(EventArgs e)
        {
            // Query parameters are read before base.OnInit so pageId, moduleId and cartguid are
            // set before any load or click handler uses them.
            this.LoadParams();

            base.OnInit(e);
            this.Load += new EventHandler(this.Page_Load);
            this.btnFeedBack.Click += new EventHandler(btnFeedBack_Click);
        }
        #endregion

        private void btnFeedBack_Click(object sender, EventArgs e)
        {
            CommerceConfiguration commerceConfig = SiteUtils.GetCommerceConfig();

            // Both modes share the subject template and differ only in the body template, which
            // must use the placeholder indexes that the matching send method supplies.
            string TransporterSubject = ResourceHelper.GetMessageTemplate(currencyCulture, commerceConfig.DefaultConfirmationEmailSubjectTemplate2);
            string TransporterBody = ResourceHelper.GetMessageTemplate(currencyCulture, commerceConfig.DefaultConfirmationEmailTextBodyTemplate2);
            // Transporter mode hides the bank and date fields, so it uses body template 3 and
            // SendConfirmEmail2, which leaves those values out.
            if (config.TransporterSetting)
            {
                TransporterBody = ResourceHelper.GetMessageTemplate(currencyCulture, commerceConfig.DefaultConfirmationEmailTextBodyTemplate3);

                SendConfirmEmail2(currencyCulture, TransporterSubject, TransporterBody);
            }
            else
            {
                SendConfirmEmail(currencyCulture, TransporterSubject, TransporterBody);
            }
            // Checked after all sends, so a failed email shows the error and keeps the cart
            // instead of clearing it.
            if (mailFailed)
            {
                lblError.Text = Resources.eStoreResources.TransactionErrorMessage;
                return;
            }

            // The cart is cleared before the redirect because Response.Redirect ends the response.
            repository.ClearCartProduct(cartguid);
            Response.Redirect("/estore/thankyou.aspx");
        }

        /// <summary>
        /// Swaps the first two slash-separated parts, turning month-first text into day-first; for
        /// example "1/2/3/4" gives "2/1/3" because parts after the third are dropped, and text with
        /// fewer than three parts comes back unchanged.
        /// </summary>
        public string EngToVNDate(string EngDate)
        {
            string[] ResultDate = EngDate.Split('/');
            if (ResultDate.Length < 3) { return EngDate; }
            return ResultDate[1] + "/" + ResultDate[0] + "/" + ResultDate[2];
        }

        public void SendMail(string from, string alias, string to, string title, string content)
        {
            // Host, port and credentials come from the site's SMTP settings, while the delivery
            // method and pickup directory come from the application's system.net mailSettings
            // section.
            SmtpSettings smtpSettings = SiteUtils.GetSmtpSettings();
            SmtpClient smtp = new SmtpClient();
            MailMessage objMail = new MailMessage();
            try
            {
                MailAddress objFrom = new MailAddress(from, alias);

                smtp.Host = smtpSettings.Server;
                smtp.Port = smtpSettings.Port;
                System.Net.Configuration.SmtpSection mailSettings = (System.Net.Configuration.SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp");
                smtp.DeliveryMethod = mailSettings.DeliveryMethod;
                smtp.PickupDirectoryLocation = mailSettings.SpecifiedPickupDirectory.PickupDirectoryLocation;
                // Credentials are attached only when the site settings require authentication; the
                // empty third argument is the domain.
                if (smtpSettings.RequiresAuthentication)
                {
                    NetworkCredential Credential = new NetworkCredential(smtpSettings.User, smtpSettings.Password, string.Empty);
                    smtp.Credentials = Credential;
                }

                objMail.From = objFrom;
                // The body is sent as HTML because the confirm-email methods embed table rows
                // built from the cart.
                objMail.IsBodyHtml = true;
                // The address is added as given, so an empty or malformed value throws here and is
                // handled by the catch below.
                objMail.To.Add(to);
                objMail.Subject = title;
                objMail.Body = content;
                smtp.Send(objMail);
            }
            catch (Exception)
            {
                // Any exception, whether from configuration, an address or the send itself, only
                // sets mailFailed and is not rethrown, so callers must check the flag.
                mailFailed = true;
            }
            finally
            {
                // Both objects are disposed whether or not the send succeeded.
                objMail.Dispose();
                smtp.Dispose();
            }
        }

        public void SendConfirmEmail(CultureInfo defaultCulture, string subjectTemplate, string textBodyTemplate)
        {
            SiteSettings siteInfo = CacheHelper.GetCurrentSiteSettings();

            SmtpSettings smtpSettings = SiteUtils.GetSmtpSettings();

            bool isDonation;
            // A donation cart reports a zero subtotal in the email, which matches what
            // PopulateControls shows.
            List<ProductSelect> products = repository.GetCartProduct(cartguid, out isDonation);
            cart = repository.GetCart(cartguid);
            decimal subtotal = cart.SubTotal;
            if (isDonation)
            {
                subtotal = 0;
            }

            StringBuilder listProduct = new StringBuilder();
            int i = 1;
            // Each product becomes one bordered table row holding a running number from 1, the
            // product name and the quantity; three products give rows numbered 1, 2 and 3.
            foreach (ProductSelect ps in products)
            {
                listProduct.Append("<tr>");
                listProduct.Append("<td style='border: 1px solid #CCCCCC;padding:5px;color: Black;text-align: center;'>" + i + "</td>");
                listProduct.Append("<td style='border: 1px solid #CCCCCC;padding:5px;color: Black;text-align: left;'>" + Utilities.CutString(ps.Name, 1000, string.Empty) + "</td>");
                listProduct.Append("<td style='border: 1px solid #CCCCCC;padding:5px;color: Black;text-align: center;'>" + ps.Quantity + "</td>");
                listProduct.Append("</tr>");
                i = i + 1;
            }

            // The subject template receives only the site name, as {0}.
            string subject = string.Format(
            defaultCulture,
            subjectTemplate,
            siteInfo.SiteName);


            // Body placeholders: {0} and {2} business name, {1} site name, {3} tax code, {4}
            // billing address, {5} contact name, {6} phone, {7} email, {8} selected bank, {9}
            // day-first payment date, {10} product rows, {11} formatted subtotal. Typed text is
            // HTML-encoded because the body is sent as HTML. The bank drop-down is filled only
            // outside transporter mode, which is the only mode that calls this method.
            string textBody = string.Format(
            defaultCulture,
            textBodyTemplate,
            HttpUtility.HtmlEncode(txtBusinessName.Text),
            siteInfo.SiteName,
            HttpUtility.HtmlEncode(txtBusinessName.Text),
            HttpUtility.HtmlEncode(txtTaxCode.Text),
            HttpUtility.HtmlEncode(txtBillAddress.Text),
            HttpUtility.HtmlEncode(txtContactName.Text),
            HttpUtility.HtmlEncode(txtContactPhone.Text),
            HttpUtility.HtmlEncode(txtEmail.Text),
            HttpUtility.HtmlEncode(lstBankPaying.SelectedItem.Text),
            HttpUtility.HtmlEncode(EngToVNDate(datDatePayment.Text)),
            listProduct,
            StoreHelper.FormatPrice(subtotal.ToString(), currencyCulture));

            string from = siteInfo.DefaultEmailFromAddress;
            string alias = siteInfo.DefaultFromEmailAlias;
            // The confirmation goes to the address the customer typed.
            string to = txtEmail.Text;
            SendMail(from, alias, to, subject, textBody);
        }
        /// <summary>
        /// Builds the same rows and subtotal as SendConfirmEmail but leaves out the bank and
        /// payment date, so its body template takes the product rows as {8} and the subtotal as
        /// {9}.
        /// </summary>
        public void SendConfirmEmail2(CultureInfo defaultCulture, string subjectTemplate, string textBodyTemplate)
        {
            SiteSettings siteInfo = CacheHelper.GetCurrentSiteSettings();

            SmtpSettings smtpSettings = SiteUtils.GetSmtpSettings();

            bool isDonation;
            List<ProductSelect> products = repository.GetCartProduct(cartguid, out isDonation);
            cart = repository.GetCart(cartguid);
            decimal subtotal = cart.SubTotal;
            if (isDonation)
            {
                subtotal = 0;
            }

            StringBuilder listProduct = new StringBuilder();
            int i = 1;
            foreach (ProductSelect ps in products)
            {
                listProduct.Append("<tr>");
                listProduct.Append("<td style='border: 1px solid #CCCCCC;padding:5px;color: Black;text-align: center;'>" + i + "</td>");
                listProduct.Append("<td style='border: 1px solid #CCCCCC;padding:5px;color: Black;text-align: left;'>" + Utilities.CutString(ps.Name, 1000, string.Empty) + "</td>");
                listProduct.Append("<td style='border: 1px solid #CCCCCC;padding:5px;color: Black;text-align: center;'>" + ps.Quantity + "</td>");
                listProduct.Append("</tr>");
                i = i + 1;
            }

            string subject = string.Format(
            defaultCulture,
            subjectTemplate,
            siteInfo.SiteName);


            string textBody = string.Format(
            defaultCulture,
            textBodyTemplate,
            HttpUtility.HtmlEncode(txtBusinessName.Text),
            siteInfo.SiteName,
            HttpUtility.HtmlEncode(txtBusinessName.Text),
            HttpUtility.HtmlEncode(txtTaxCode.Text),
            HttpUtility.HtmlEncode(txtBillAddress.Text),
            HttpUtility.HtmlEncode(txtContactName.Text),
            HttpUtility.HtmlEncode(txtContactPhone.Text),
            HttpUtility.HtmlEncode(txtEmail.Text),
            listProduct,
            StoreHelper.FormatPrice(subtotal.ToString(), currencyCulture));

            string from = siteInfo.DefaultEmailFromAddress;
            string alias = siteInfo.DefaultFromEmailAlias;
            string to = txtEmail.Text;
            SendMail(from, alias, to, subject, textBody);
            // A second copy goes the other way, from the customer's address to the site's default
            // address; a failure in either send sets mailFailed.
            SendMail(to, alias, from, subject, textBody);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Settings load on every request, postbacks included, so the feedback click handler,
            // which runs after Load, uses this module's configuration.
            LoadSettings();
            if (IsPostBack) { return; }

            PopulateLabels();

            PopulateControls();
        }
        private void LoadParams()
        {
            this.pageId = WebUtils.ParseInt32FromQueryString("pageid", this.pageId);
            this.moduleId = WebUtils.ParseInt32FromQueryString("mid", true, this.moduleId);
            this.cartguid = WebUtils.ParseGuidFromQueryString("cart", cartguid);
        }

        private void PopulateControls()
        {
            // Outside transporter mode, one bank list feeds both the display grid and the
            // drop-down; each drop-down item shows the Bank field and carries the ID field as its
            // value.
            if (!config.TransporterSetting)
            {
                List<ud_BankList> banks = repository.GetAllBankList();
                gvbanklist.DataSource = banks;
                gvbanklist.DataBind();
                lstBankPaying.DataSource = banks;
                lstBankPaying.DataTextField = "Bank";
                lstBankPaying.DataValueField = "ID";
                lstBankPaying.DataBind();
            }
            else
            {
                // These sections are hidden in transporter mode, matching SendConfirmEmail2, which
                // does not read them.
                divBankList.Visible = false;
                divDatePayment.Visible = false;
                divBankPaying.Visible = false;
            }

            //show product list
            bool isDonation;
            List<ProductSelect> products = repository.GetCartProduct(cartguid, out isDonation);
            rptCartItems.DataSource = products;
            rptCartItems.DataBind();

            //show cart's total and subtotal
            cart = repository.GetCart(cartguid);
            // When no cart is found, the visitor is sent to the site root instead of seeing an
            // empty checkout.
            if (cart != null)
            {
                decimal subtotal = cart.SubTotal;
                if (isDonation)
                {
                    subtotal = 0;
                }
                litSubTotal.Text = StoreHelper.FormatPrice(subtotal.ToString(), currencyCulture);
            }
            else
            {
                Response.Redirect("/");
            }
        }
        private void PopulateLabels()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(config.Step1TextSetting);
            litStep1.Text = sb.ToString();

            sb = new System.Text.StringBuilder();
            sb.Append(config.Step2TextSetting);
            litStep2.Text = sb.ToString();
            sb = new System.Text.StringBuilder();
            sb.Append(config.Step3TextSetting);
            litStep3.Text = sb.ToString();

            lblMainCompany.Text = lblMainCompany2.Text = lblMainCompany3.Text = config.MainCompanySetting;

            TitleControl.EditUrl = SiteRoot + "/estore/banklist.aspx";

            // Writes today's date month-first; EngToVNDate later swaps it to day-first for the
            // email.
            datDatePayment.Text = string.Format("{0:MM/dd/yyyy}", System.DateTime.Now);
            // The back link carries mid and cart so the earlier checkout page reopens the same
            // cart.
            btnBack.PostBackUrl = SiteRoot + "/eStore/Thanh-toan.aspx?pageid=" + 9 + "&mid=" + moduleId + "&cart=" + cartguid;

        }
        private void LoadSettings()
        {
            siteSettings = CacheHelper.GetCurrentSiteSettings();
            // Rebuilt from this module's Settings, replacing the default instance created with the
            // field.
            config = new eStoreConfiguration(Settings);
            // The custom class is appended to the panel's existing CssClass rather than replacing
            // it.
            pnlContainer.CssClass += config.CustomCssClassSetting;
            
            
        }
    }//end class
}
