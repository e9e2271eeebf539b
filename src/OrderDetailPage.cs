/*
 * Shows one store order, picked by the orderid or order query-string GUID, with its totals, line
 * items, payment method and billing details. OnInit reads pageid and mid, loads the module
 * settings and wires the events. Page_Load then checks access, and LoadSettings resolves the store
 * and the order. The Populate methods fill the page. A non-admin who views a zero-total order has
 * it deleted and is sent back to the cart. A startup script builds online-payment links from the
 * rendered item names and the discountprice total. Analytics tracking is skipped for orders
 * already flagged AnalyticsTracked.
 */
using System;
using System.Data;
using System.Configuration;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Resources;
using mojoPortal.Business.WebHelpers;
using mojoPortal.Business;
using mojoPortal.Web;
using mojoPortal.Web.Controls;
using mojoPortal.Web.Editor;
using mojoPortal.Web.Framework;
using mojoPortal.Web.UI;
using log4net;
using eStore.Business;
using eStore.Helpers;
using System.Text;
using System.Globalization;

namespace eStore.UI
{
    public class OrderDetailPage : mojoBasePage
    {
        /// <summary>
        /// Both stay -1 until LoadParams reads pageid and mid in OnInit. LoadSettings and
        /// LoadPanels depend on moduleId, so a missing mid leaves the store unresolved.
        /// </summary>
        protected int pageId = -1;
        protected int moduleId = -1;
        /// <summary>
        /// Stays Guid.Empty when neither orderid nor order parses. In that case order stays null
        /// and Page_Load redirects.
        /// </summary>
        protected Guid orderGuid = Guid.Empty;
        protected Store store = null;
        protected Order order = null;
        protected SiteUser siteUser;
        /// <summary>
        /// Hours added to the stored Completed time before it is shown as a date.
        /// </summary>
        protected double timeOffset;
        /// <summary>
        /// Every price on the page is formatted with this culture. It is never reassigned here, so
        /// it is the request's current culture.
        /// </summary>
        protected CultureInfo currencyCulture = System.Globalization.CultureInfo.CurrentCulture;
        /// <summary>
        /// Set in PopulateControls and read by rptProducts_ItemDataBound, which filters its
        /// "Products" table for each line item. It is null before binding.
        /// </summary>
        DataSet dsProducts;

        /// <summary>
        /// Replaced in LoadPanels by a configuration built from the module settings.
        /// PopulateCustomerInfo reads UseEmailSystemOnlySetting from it.
        /// </summary>
        private eStoreConfiguration config = new eStoreConfiguration();
        protected mojoPortal.Web.UI.mojoPanel mp1;
        protected mojoPortal.Web.Controls.CornerRounderTop ctop1;
        protected System.Web.UI.WebControls.Panel pnlOrderDetail;
        protected mojoPortal.Web.UI.ModuleTitleControlCustom moduleTitle;
        protected mojoPortal.Web.UI.mojoPanel MojoPanel1;
        protected System.Web.UI.WebControls.Literal ltrInfo;
        protected System.Web.UI.HtmlControls.HtmlGenericControl orderindfo;
        protected System.Web.UI.WebControls.Literal litOrderHeader;
        protected mojoPortal.Web.Controls.SiteLabel SiteLabel3;
        protected System.Web.UI.WebControls.Label lblOrderId;
        protected mojoPortal.Web.Controls.SiteLabel SiteLabel2;
        protected System.Web.UI.WebControls.Literal litOrderDate;
        protected System.Web.UI.WebControls.Panel pnlSubTotal;
        protected mojoPortal.Web.Controls.SiteLabel SiteLabel1;
        protected System.Web.UI.WebControls.Literal litSubTotal;
        protected System.Web.UI.WebControls.Panel pnlDiscount;
        protected mojoPortal.Web.Controls.SiteLabel SiteLabel11;
        protected System.Web.UI.WebControls.Literal litDiscount;
        protected System.Web.UI.WebControls.Panel pnlShippingTotal;
        protected mojoPortal.Web.Controls.SiteLabel SiteLabel5;
        protected System.Web.UI.WebControls.Literal litShippingTotal;
        protected System.Web.UI.WebControls.Panel pnlTaxTotal;
        protected mojoPortal.Web.Controls.SiteLabel SiteLabel6;
        protected System.Web.UI.WebControls.Literal litTaxTotal;
        protected System.Web.UI.WebControls.Panel pnlOrderTotal;
        protected mojoPortal.Web.Controls.SiteLabel SiteLabel7;
        protected System.Web.UI.WebControls.Literal litOrderTotal;
        protected System.Web.UI.WebControls.Literal litPaymentMethod;
        protected mojoPortal.Web.Controls.SiteLabel SiteLabel4;
        protected System.Web.UI.WebControls.Literal ltrOrderStatus;
        protected System.Web.UI.WebControls.Panel pnlCartItems;
        protected System.Web.UI.WebControls.Literal litItemsHeader;
        protected System.Web.UI.WebControls.Repeater rptProducts;
        protected System.Web.UI.WebControls.Panel pnlPointSystem;
        protected System.Web.UI.WebControls.Panel pnlUserPoint;
        protected System.Web.UI.WebControls.Literal ltrUserPoint;
        protected System.Web.UI.WebControls.Panel pnlUserRank;
        protected System.Web.UI.WebControls.Literal ltrUserRank;
        protected System.Web.UI.WebControls.Panel pnlUserDiscount;
        protected System.Web.UI.WebControls.Literal ltrUserDiscount;
        protected System.Web.UI.WebControls.Literal litPaymentPending;
        protected mojoPortal.Web.Controls.SiteLabel lblMustSignInToDownload;
        protected System.Web.UI.WebControls.Panel pnlDownloadItems;
        protected System.Web.UI.WebControls.Literal litDownloadItemsHeader;
        protected System.Web.UI.WebControls.Repeater rptDownloadItems;
        protected System.Web.UI.WebControls.Panel pnlCustomer;
        protected System.Web.UI.WebControls.Panel pnlBillingAddress;
        protected System.Web.UI.WebControls.Literal litBillingHeader;
        protected mojoPortal.Web.Controls.SiteLabel lblCustomerName;
        protected System.Web.UI.WebControls.Literal litBillingName;
        protected mojoPortal.Web.Controls.SiteLabel lblCustomerCompany;
        protected System.Web.UI.WebControls.Literal litBillingCompany;
        protected mojoPortal.Web.Controls.SiteLabel lblCustomerAddressLine1;
        protected System.Web.UI.WebControls.Literal litBillingAddress1;
        protected mojoPortal.Web.Controls.SiteLabel lblCustomerAddressLine2;
        protected System.Web.UI.WebControls.Literal litBillingAddress2;
        protected mojoPortal.Web.Controls.SiteLabel lblCustomerEmail;
        protected System.Web.UI.WebControls.Literal litBillingEmail;
        protected mojoPortal.Web.Controls.SiteLabel lblCustomerTelephoneDay;
        protected System.Web.UI.WebControls.Literal litBillingTelephoneDay;
        protected mojoPortal.Web.Controls.SiteLabel lblCustomerCity;
        protected System.Web.UI.WebControls.Literal litBillingCity;
        protected mojoPortal.Web.Controls.SiteLabel lblCustomerState;
        protected System.Web.UI.WebControls.Literal litBillingState;
        protected mojoPortal.Web.Controls.SiteLabel lblCustomerPostalCode;
        protected System.Web.UI.WebControls.Literal litBillingPostalCode;
        protected mojoPortal.Web.Controls.SiteLabel lblCustomerCountry;
        protected System.Web.UI.WebControls.Literal litBillingCountry;

        protected mojoPortal.Web.UI.mojoButton btnFinish;
        protected mojoPortal.Web.UI.mojoButton btnPrint;
        protected System.Web.UI.WebControls.Panel pnlNganLuong;
        protected System.Web.UI.WebControls.Panel pnlBaoKim;
        protected mojoPortal.Web.Controls.CornerRounderBottom cbottom1;
        private readonly eStoreDB repository = new eStoreDB();
        /// <summary>
        /// A missing or empty value turns off that gateway's link in SetupScript and its panel in
        /// PopulateControls.
        /// </summary>
        private readonly string emailNL = ConfigurationManager.AppSettings["EmailNganLuong"];
        private readonly string emailBK = ConfigurationManager.AppSettings["EmailBaoKim"];


        protected void Page_Load(object sender, EventArgs e)
        {
            // The SSL switch happens before any order data is rendered.
            if (SiteUtils.SslIsAvailable())
            {
                SiteUtils.ForceSsl();
            }

            // moduleId is already set here because OnInit runs LoadParams before Load fires.
            if (!UserCanViewPage(moduleId))
            {
                SiteUtils.RedirectToAccessDeniedPage();
                return;
            }

            // This must run before the null check, since LoadSettings is what assigns order.
            LoadSettings();

            if (order == null)
            {
                // A null order covers several cases: no store, no or unknown order id, an order
                // from another store, or a hidden status. All of them lead back to the current
                // page URL.
                WebUtils.SetupRedirect(this, SiteUtils.GetCurrentPageUrl());
                return;
            }

            // a signed in user may only view his own orders; admins view any
            if ((siteUser != null)&&(order.UserGuid != siteUser.UserGuid)&&(!WebUser.IsAdmin))
            {
                SiteUtils.RedirectToAccessDeniedPage();
                return;
            }

            // PopulateControls runs after PopulateLabels, so its title, which includes the order
            // GUID, replaces the generic one.
            SetupCss();
            PopulateLabels();
            PopulateControls();

            SetupScript();
        }

        /// <summary>
        /// The jQuery ready handler joins the first-cell text of each .cartgrid .items row into a '
        /// | '-separated name. It reads the .discountprice text and strips every non-digit, so
        /// "1.250.000 ₫" becomes 1250000. That name and price are then written into the #NL and #BK
        /// anchor hrefs. When the point discount applies, .discountprice holds the discounted
        /// total, so the links carry that amount.
        /// </summary>
        private void SetupScript()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<script type='text/javascript'>");

            sb.Append("$(document).ready(function(){");
            sb.Append("var name = '';");
            sb.Append("$('.cartgrid .items').each(function (index) {");
            sb.Append("name += ' | ' + $(this).children('td:first').text();");
            sb.Append("});");
            sb.Append("var price = $('.discountprice').text();");
            // The escaped C# literal emits the regex \D in the script.
            sb.Append("price = price.replace(/[\\D]+/g, '');");
            if (!String.IsNullOrEmpty(emailNL))
            {
                sb.Append("$('#NL').attr('href', 'https://www.nganluong.vn/button_payment.php?receiver=" + emailNL + "&product_name=' + encodeURIComponent(name) + '&price=' + price + '&return_url=" + SiteRoot + "&comments=');");
            }
            if (!String.IsNullOrEmpty(emailBK))
            {
                sb.Append("$('#BK').attr('href', 'https://www.baokim.vn/payment/customize_payment/product?business=" + emailBK + "&product_name=' + encodeURIComponent(name) + '&product_price=' + price + '&product_quantity=1&total_amount=' + price);");
            }
            sb.Append("});");

            sb.Append("</script>");

            // The "onlinepayment" key keeps the script registered once per page even if this
            // method runs again.
            if (!Page.ClientScript.IsStartupScriptRegistered(typeof(Page), "onlinepayment"))
            {
                Page.ClientScript.RegisterStartupScript(typeof(Page), "onlinepayment",
                    sb.ToString());
            }
        }

        private void PopulateControls()
        {
            
            if (order == null) { return; }

            base.Title = SiteUtils.FormatPageTitle(siteSettings, " - " + Resources.eStoreResources.OrderDetailHeader + " - " + order.OrderGuid);

            lblOrderId.Text = order.OrderNo.ToString();
            
            // Example: a Completed time of 23:30 with an offset of 7 shows the next day's date.
            litOrderDate.Text = order.Completed.AddHours(timeOffset).ToShortDateString();

            litSubTotal.Text = StoreHelper.FormatPrice(order.SubTotal.ToString(), currencyCulture);
            litDiscount.Text = StoreHelper.FormatPrice(order.Discount.ToString(), currencyCulture);
            litShippingTotal.Text = StoreHelper.FormatPrice(order.ShippingTotal.ToString(), currencyCulture);
            litTaxTotal.Text = StoreHelper.FormatPrice(order.TaxTotal.ToString(), currencyCulture);

            // The discountprice span is what SetupScript reads as the payment amount.
            litOrderTotal.Text = "<span class='discountprice'>" + StoreHelper.FormatPrice(order.OrderTotal.ToString(), currencyCulture) + "</span>";

            // A non-admin never sees a zero-total order. It is reloaded through the repository by
            // orderGuid, deleted if found, and the user is redirected to the cart with the same
            // pageid and mid. The rest of the page is not filled.
            if ((order.OrderTotal == 0)&&(!WebUser.IsAdmin))
            {
                ud_eStoreOrder chkOrder = repository.OrderGetOne(orderGuid);
                if (chkOrder != null) repository.OrderDelete(chkOrder);
                WebUtils.SetupRedirect(this, SiteRoot + "/eStore/Cart.aspx?pageid=" + pageId + "&mid=" + moduleId);
            }
            else
            {
                // Each optional line shows only for a positive amount.
                pnlDiscount.Visible = (order.Discount > 0);
                pnlShippingTotal.Visible = (order.ShippingTotal > 0);
                pnlTaxTotal.Visible = (order.TaxTotal > 0);
                
                ltrOrderStatus.Text = GetOrderStatus(order.StatusGuid.ToString());
                // DeliverySuburb holds the payment method text. Its content also decides below
                // which gateway panel appears.
                litPaymentMethod.Text = order.DeliverySuburb;
                ltrInfo.Text = "<p style='text-align: center;'>Quý khách đã đặt hàng thành công, vui lòng kiểm tra email xác nhận đơn đặt hàng.</p><p style='text-align: center;'>"+ base.SiteInfo.SiteName + " sẽ liên lạc và giao hàng cho quý khách trong thời gian sớm nhất.</p><p style='text-align: center;'>Cám ơn quý khách đã mua hàng tại " + base.SiteInfo.SiteName + ".</p>";

                // A gateway panel shows only when the method text names the gateway and its
                // receiver email is configured. The Finish button is then hidden, so the customer
                // leaves through the payment link, and the message points at that button. If the
                // text names both gateways, the first branch wins.
                if ((order.DeliverySuburb.Contains("Ngân Lượng")) && (!String.IsNullOrEmpty(emailNL)))
                {
                    pnlNganLuong.Visible = true;
                    btnFinish.Visible = false;
                    ltrInfo.Text = "<p style='text-align: center;'>Quý khách đã đặt hàng thành công, vui lòng kiểm tra email xác nhận đơn đặt hàng.</p><p style='text-align: center;'>" + base.SiteInfo.SiteName + " sẽ liên lạc và giao hàng cho quý khách trong thời gian sớm nhất.</p><p style='text-align: center;'>Quý khách chọn thanh toán qua Ngân Lượng, vui lòng click vào nút Thanh toán an toàn qua Ngân Lượng ở bên dưới.</p><p style='text-align: center;'>Cám ơn quý khách đã mua hàng tại " + base.SiteInfo.SiteName + ".</p>";
                }
                else if ((order.DeliverySuburb.Contains("Bảo Kim")) && (!String.IsNullOrEmpty(emailBK)))
                {
                    pnlBaoKim.Visible = true;
                    btnFinish.Visible = false;
                    ltrInfo.Text = "<p style='text-align: center;'>Quý khách đã đặt hàng thành công, vui lòng kiểm tra email xác nhận đơn đặt hàng.</p><p style='text-align: center;'>" + base.SiteInfo.SiteName + " sẽ liên lạc và giao hàng cho quý khách trong thời gian sớm nhất.</p><p style='text-align: center;'>Quý khách chọn thanh toán qua Bảo Kim, vui lòng click vào nút Thanh toán an toàn qua Bảo Kim ở bên dưới.</p><p style='text-align: center;'>Cám ơn quý khách đã mua hàng tại " + base.SiteInfo.SiteName + ".</p>";
                }
                
                // The points block stays hidden unless the viewer owns the order, has a point
                // record, and that point count maps to a discount tier.
                pnlPointSystem.Visible = false;

                if ((siteUser != null)&&(siteUser.UserGuid == order.UserGuid))
                {
                    ud_eStorePoint point = repository.PointGetOne(siteUser.UserId);
                    if (point != null)
                    {
                        ltrUserPoint.Text = Resources.eStoreResources.UserPoint + ": " + point.Point;
                        // The tier, with its rank and rate, is looked up by the user's current
                        // point count.
                        ud_eStorePointDiscount discount = repository.PointDiscountGetOne(point.Point);
                        if (discount != null)
                        {
                            ltrUserRank.Text = Resources.eStoreResources.Rank + ": " + discount.Rank;
                            ltrUserDiscount.Text = Resources.eStoreResources.DiscountRateLabel + ": " + discount.DiscountRate + "%";
                            // Example: a total of 200000 at rate 5 gives 200000 - 5*200000/100 =
                            // 190000. The original total moves to the realprice span and the
                            // discounted one to discountprice.
                            decimal orderTotal = order.OrderTotal - (decimal)discount.DiscountRate * order.OrderTotal / 100;
                            litOrderTotal.Text = "<span class='realprice'>" + StoreHelper.FormatPrice(order.OrderTotal.ToString(), currencyCulture) + "</span><span class='discountprice'>" + StoreHelper.FormatPrice(orderTotal.ToString(), currencyCulture) + "</span>";
                            pnlPointSystem.Visible = true;
                        }
                    }
                }

                // The subtotal line is hidden only when shipping, tax and discount are all exactly
                // zero.
                if ((order.ShippingTotal == 0) && (order.TaxTotal == 0) && (order.Discount == 0)) { pnlSubTotal.Visible = false; }

                // The data set feeds the outer repeater. Its Products table is filtered per row in
                // rptProducts_ItemDataBound.
                dsProducts = Order.GetOrderProductsAndProducts(store.Guid, orderGuid);
                rptProducts.DataSource = dsProducts;
                rptProducts.DataBind();

                // Orders still in the received status get the payment-pending message.
                if (order.StatusGuid == OrderStatus.OrderStatusReceivedGuid)
                {
                    litPaymentPending.Text = Resources.eStoreResources.PaymentPendingMessage;
                }

                // Customer details and analytics are handled only in this branch, so the
                // zero-total redirect skips both.
                PopulateCustomerInfo();
                DoGoogleAnalyticsTracking();
            }
        }

        /// <summary>
        /// Anonymous viewers see billing details only when the email-system-only setting is on.
        /// Signed-in viewers must own the order or be admins.
        /// </summary>
        private void PopulateCustomerInfo()
        {
            if (order == null) return;
            if ((siteUser == null)&&(!config.UseEmailSystemOnlySetting)) return;
            if (siteUser != null)
            {
                if ((siteUser.UserGuid != order.UserGuid)&&(!WebUser.IsAdmin)) return;
            }

            pnlCustomer.Visible = true;

            // Only the billing first name is shown as the name.
            litBillingName.Text = order.BillingFirstName;
            if (order.BillingCompany.Length > 0)
            {
                litBillingCompany.Text = order.BillingCompany;
            }

            // Address lines, email and phone come from the Customer fields, while city, state,
            // postal code and country come from the Billing fields.
            litBillingAddress1.Text = order.CustomerAddressLine1;
            litBillingAddress2.Text = order.CustomerAddressLine2;
            litBillingCity.Text = order.BillingCity;
            litBillingState.Text = order.BillingState;
            litBillingPostalCode.Text = order.BillingPostalCode;
            litBillingCountry.Text = order.BillingCountry;
            litBillingEmail.Text = order.CustomerEmail;
            litBillingTelephoneDay.Text = order.CustomerTelephoneDay;
        }

        /// <summary>
        /// Header and footer rows are skipped. For each item, the first column of the bound row is
        /// taken as the product GUID. The matching Products rows are bound to a nested repeater
        /// with the same ID inside the item template. Nothing is bound when that nested repeater is
        /// absent or no rows match.
        /// </summary>
        private void rptProducts_ItemDataBound(Object sender, RepeaterItemEventArgs e)
        {
            if (dsProducts == null) { return; }
            if ((e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem))
            {
                string productGuid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
                Repeater rptProucts = (Repeater)e.Item.FindControl("rptProducts");
                if (rptProucts == null) { return; }

                // Example filter: ProductGuid = '<guid from column 0>'.
                string filter = string.Format("ProductGuid = '{0}'", productGuid);
                DataView view = new DataView(dsProducts.Tables["Products"], filter, "", DataViewRowState.CurrentRows);

                if (view.Count > 0)
                {
                    rptProucts.DataSource = view;
                    rptProucts.DataBind();
                }
            }
        }

        /// <summary>
        /// The classic analytics control on the master page is preferred; when it is missing,
        /// DoAsyncTracking is used instead. Amounts go out in invariant culture, so 12.5 never
        /// becomes 12,5 under a comma-decimal culture. The reported total is order.OrderTotal,
        /// without the point discount. Errors are logged rather than rethrown, so the page still
        /// renders.
        /// </summary>
        private void DoGoogleAnalyticsTracking()
        {
            if (order == null) { return; }

            if (order.AnalyticsTracked)
            {
                return;
            }

            if (store == null) { return; }

            try
            {
                if (Master != null)
                {
                    mojoGoogleAnalyticsScript analytics = Master.FindControl("mojoGoogleAnalyticsScript1") as mojoGoogleAnalyticsScript;
                    if (analytics == null)
                    {
                        DoAsyncTracking();

                        return;
                    }

                    mojoPortal.Web.Controls.google.AnalyticsTransaction transaction = new mojoPortal.Web.Controls.google.AnalyticsTransaction();
                    transaction.OrderId = order.OrderGuid.ToString();
                    transaction.City = order.CustomerCity;
                    transaction.Country = order.CustomerCountry;
                    transaction.State = order.CustomerState;
                    transaction.StoreName = siteSettings.SiteName + " - " + store.Name;
                    transaction.Tax = order.TaxTotal.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    transaction.Total = order.OrderTotal.ToString(System.Globalization.CultureInfo.InvariantCulture);

                    foreach (OrderProduct item in order.OrderProducts)
                    {
                        mojoPortal.Web.Controls.google.AnalyticsTransactionItem transactionItem = new mojoPortal.Web.Controls.google.AnalyticsTransactionItem();
                        transactionItem.Category = string.Empty;
                        transactionItem.OrderId = order.OrderGuid.ToString();
                        transactionItem.Price = item.ProductPrice.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        transactionItem.ProductName = item.Name;
                        transactionItem.Quantity = item.Quantity.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        transactionItem.Sku = item.ProductGuid.ToString();

                        transaction.Items.Add(transactionItem);
                    }

                    // Only a valid transaction is added and flagged through TrackAnalytics. An
                    // invalid one leaves the flag unset and is tried again on the next view.
                    if (transaction.IsValid())
                    {
                        analytics.Transactions.Add(transaction);

                        Order.TrackAnalytics(order.OrderGuid);

                    }

                }

            }
            catch (Exception ex)
            {
                log.Error("error tracking order in google analytics.", ex);
            }


        }

        /// <summary>
        /// Builds the same transaction for the analyticsTop async control. It runs inside the
        /// caller's try block, after the caller has checked order and store for null.
        /// </summary>
        private void DoAsyncTracking()
        {
            if (Master == null) return;

            AnalyticsAsyncTopScript analytics = Master.FindControl("analyticsTop") as AnalyticsAsyncTopScript;
            if (analytics == null)
            {
                return;
            }

            mojoPortal.Web.Controls.google.AnalyticsTransaction transaction = new mojoPortal.Web.Controls.google.AnalyticsTransaction();
            transaction.OrderId = order.OrderGuid.ToString();
            transaction.City = order.CustomerCity;
            transaction.Country = order.CustomerCountry;
            transaction.State = order.CustomerState;
            transaction.StoreName = siteSettings.SiteName + " - " + store.Name;
            transaction.Tax = order.TaxTotal.ToString(System.Globalization.CultureInfo.InvariantCulture);
            transaction.Total = order.OrderTotal.ToString(System.Globalization.CultureInfo.InvariantCulture);

            foreach (OrderProduct item in order.OrderProducts)
            {
                mojoPortal.Web.Controls.google.AnalyticsTransactionItem transactionItem = new mojoPortal.Web.Controls.google.AnalyticsTransactionItem();
                transactionItem.Category = string.Empty;
                transactionItem.OrderId = order.OrderGuid.ToString();
                transactionItem.Price = item.ProductPrice.ToString(System.Globalization.CultureInfo.InvariantCulture);
                transactionItem.ProductName = item.Name;
                transactionItem.Quantity = item.Quantity.ToString(System.Globalization.CultureInfo.InvariantCulture);
                transactionItem.Sku = item.ProductGuid.ToString();

                transaction.Items.Add(transactionItem);
            }

            // As in the classic path, the order is flagged only when the transaction is valid.
            if (transaction.IsValid())
            {
                analytics.Transactions.Add(transaction);

                Order.TrackAnalytics(order.OrderGuid);

            }

        }

        /// <summary>
        /// Sets the static texts, forces breadcrumbs on, and gives a generic title that
        /// PopulateControls later overrides.
        /// </summary>
        private void PopulateLabels()
        {
            moduleTitle.Header = eStoreResources.OrderDetail;

            if (Master != null)
            {
                Control ctl = Master.FindControl("Breadcrumbs");
                if (ctl != null)
                {
                    BreadcrumbsControl breadCrumb = (BreadcrumbsControl)ctl;
                    breadCrumb.ForceShowBreadcrumbs = true;
                }
            }

            base.Title = SiteUtils.FormatPageTitle(siteSettings,Resources.eStoreResources.OrderDetailHeader);

            litOrderHeader.Text = Resources.eStoreResources.OrderDetailHeader;
            litItemsHeader.Text = Resources.eStoreResources.OrderDetailItemsHeader;
            litDownloadItemsHeader.Text = Resources.eStoreResources.OrderDetailDownloadItemsHeader;
            litBillingHeader.Text = Resources.eStoreResources.CheckoutBillingInfoHeader;
            btnFinish.Text = Resources.eStoreResources.FinishButtonLabel;
            btnPrint.Text = Resources.eStoreResources.Print;
        }

        /// <summary>
        /// Missing or unparseable values keep the -1 defaults.
        /// </summary>
        private void LoadParams()
        {

            pageId = WebUtils.ParseInt32FromQueryString("pageid", pageId);
            moduleId = WebUtils.ParseInt32FromQueryString("mid", moduleId);

        }

        /// <summary>
        /// The store loads only when the current page contains module mid, so a mismatched pageid
        /// and mid leaves both store and order null. The orderid parameter is tried before order.
        /// An order from another store is dropped. Cancelled or none-status orders are dropped for
        /// non-admins.
        /// </summary>
        private void LoadSettings()
        {
            timeOffset = SiteUtils.GetUserTimeOffset();
            if (HttpContext.Current.Request.IsAuthenticated)
            {
                siteUser = SiteUtils.GetCurrentSiteUser();
            }
            if (CurrentPage.ContainsModule(moduleId))
            {
                store = StoreHelper.GetStore();
            }

            if (store == null) { return; }

            orderGuid = WebUtils.ParseGuidFromQueryString("orderid", orderGuid);
            if (orderGuid == Guid.Empty) { orderGuid = WebUtils.ParseGuidFromQueryString("order", orderGuid); }
            if (orderGuid != Guid.Empty)
            {
                order = new Order(orderGuid);
                if (order.StoreGuid != store.Guid) { order = null; }
                else
                {
                    if (((order.StatusGuid == OrderStatus.OrderStatusCancelledGuid)||(order.StatusGuid == OrderStatus.OrderStatusNoneGuid))&&(!WebUser.IsAdmin))
                    {
                        order = null;
                    }
                }
            }
        }

        /// <summary>
        /// Empty input or a string that is not 36 characters long, the hyphenated GUID form, gives
        /// the "none" label. Guid.ToString always yields 36 characters, so the call from
        /// PopulateControls always reaches the name lookup.
        /// </summary>
        protected string GetOrderStatus(string sGuid)
        {
            if (string.IsNullOrEmpty(sGuid)) { return eStoreResources.OrderStatusNone; }
            if (sGuid.Length != 36) { return eStoreResources.OrderStatusNone; }
            Guid gGuid = new Guid(sGuid);
            return StoreHelper.GetOrderStatusName(gGuid);
        }

        /// <summary>
        /// Adds the stylesheet for eStore UI
        /// </summary>
        protected virtual void SetupCss()
        {
            if (Master == null) return;

            StyleSheet styleControl = (StyleSheet)this.Master.FindControl("StyleSheet");
            if (styleControl == null) return;

            // has it been injected already
            if ((styleControl.FindControl("styleestore") == null))
            {
                // The fixed ID is what the FindControl check above looks for, so repeated calls
                // add only one link.
                Literal lit = new Literal();
                lit.ID = "styleestore";
                lit.Text = "<link href='" + SiteUtils.GetSkinBaseUrl()
                    + "styleestore.css' type='text/css' rel='stylesheet' media='screen' />";

                styleControl.Controls.Add(lit);

            }

        }

        #region Standard mojo Override Methods
        protected override void OnPreInit(EventArgs e)
        {
            // The flag is set before base.OnPreInit runs.
            AllowSkinOverride = true;
            base.OnPreInit(e);
        }

        protected override void OnInit(EventArgs e)
        {
            // LoadParams must come first because LoadPanels loads settings by moduleId.
            LoadParams();
            LoadPanels();
            base.OnInit(e);
            this.Load += new EventHandler(this.Page_Load);

            this.rptProducts.ItemDataBound += new RepeaterItemEventHandler(rptProducts_ItemDataBound);
            btnFinish.Click += new EventHandler(btnFinish_Click);
            
            SuppressPageMenu();
        }

        /// <summary>
        /// With b=lo the user returns to the order list with the same pageid and mid. Any other
        /// value reloads the current page.
        /// </summary>
        void btnFinish_Click(object sender, EventArgs e)
        {
            string backToWhere = WebUtils.ParseStringFromQueryString("b", string.Empty);
            if (backToWhere == "lo")
            {
                WebUtils.SetupRedirect(this, SiteRoot + "/eStore/ListOrder.aspx?pageid=" + pageId + "&mid=" + moduleId);
            }
            else
            {
                WebUtils.SetupRedirect(this, SiteUtils.GetCurrentPageUrl());
            }
        }

        private void LoadPanels()
        {
            // When mid is missing, moduleId is still -1 at this point.
            Hashtable moduleSettings = ModuleSettings.GetModuleSettings(moduleId);
            config = new eStoreConfiguration(moduleSettings);

            LoadSideContent(config.ShowLeftPanelSetting, config.ShowRightPanelSetting, config.ShowTopPanelSetting, config.ShowBottomPanelSetting, config.ShowCenterPanelSetting);
        }

        /// <summary>
        /// Used by DoGoogleAnalyticsTracking to record tracking failures.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(OrderDetailPage));

        #endregion
    }
}
