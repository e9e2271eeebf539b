/*
 * Script-callable web service whose methods each return a JSON string built from a JsonData
 * object. Each method gets its HTML from StoreHelper, sets Status to true on success, copies the
 * exception message into Message on failure, and serializes the result with JavaScriptSerializer.
 * GeteStoreProduct picks its source list from property pairs, a category, or the whole store. It
 * then filters, sorts and pages that list, so the reported total covers every page while the HTML
 * shows only one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;

using System.Web.Script.Serialization;
using eStore.Business;
using ud_Utilities;
using eStore.Helpers;

namespace eStore.UI
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class eStoreService : System.Web.Services.WebService
    {
        /// <summary>
        /// A single repository instance is created with the service object and used by its calls.
        /// </summary>
        private readonly eStoreDB repository = new eStoreDB();

        [WebMethod]
        public string GeteStoreProduct(Guid storeGuid, int categoryId, int pageId, int moduleId, int pageNumber, int pageSize, string sortValue, string strArrProperty, bool isSpecial, bool isDonation)
        {
            List<ud_eStoreProduct> products = new List<ud_eStoreProduct>();
            var JsonData = new JsonData();
            var js = new JavaScriptSerializer();
            int totalRecord = 0;
            try
            {
                // strArrProperty alternates names and values separated by '|': "color|red|size|L"
                // gives {color: red, size: L}. Integer halving drops a trailing unpaired item
                // ("a|b|c" gives one pair), and a repeated name makes Add throw, which the catch
                // below reports.
                if (strArrProperty != null && strArrProperty != string.Empty)
                {
                    
                    var pair = new Dictionary<string, string>();
                    var arrProperty = strArrProperty.Split('|');
                    for (var i = 0; i < (arrProperty.Count()) / 2; i++)
                    {
                        pair.Add(arrProperty[i * 2], arrProperty[(i * 2) + 1]);
                    }
                    products = repository.GetAllProductByPropertyValue(storeGuid, categoryId, pair);
                    // In this branch the total is the length of the returned list; the other
                    // branches receive it through the out parameter.
                    totalRecord = products.Count;

                }
                else if (categoryId > 0 && string.IsNullOrEmpty(strArrProperty))
                {
                    products = repository.GeteStoreProductByCatID(storeGuid, categoryId, out totalRecord);
                }
                else
                {
                    products = repository.GeteStoreProduct(storeGuid, out totalRecord);
                }

                JsonData.Status = true;
            }
            catch (Exception ex)
            {
                // Status is not set to true, and the filtering, paging and rendering below still
                // run on whichever list is held, normally the empty one.
                JsonData.Message = ex.Message;
            }

            if (isSpecial || isDonation)
            {
                // A product is kept if it is special and specials were requested, or if it is a
                // donation and donations were requested; with both flags set, the result is the
                // union of the two.
                products = products.Where(p => (p.IsSpecial && isSpecial) || (p.IsDonation == true && isDonation)).ToList();
                // The total is recounted before paging so that it reflects the filter and not a
                // single page.
                totalRecord = products.Count;
            }

            //Sortting
            if (sortValue != string.Empty)
            {
                products = StoreHelper.ApplySearch(products, sortValue);
            }

            //Pagging
            products = StoreHelper.GetPageByListProduct(products, pageNumber, pageSize);

            JsonData.Text = totalRecord.ToString();
            // Only the current page of products is rendered.
            JsonData.HTML = StoreHelper.PopulateProductList(products, pageId, moduleId);

            return js.Serialize(JsonData);
        }

        [WebMethod]
        public string BindBreadcrumb(int pageId, int moduleId, int categoryId, string strArrProperty)
        {
            var JsonData = new JsonData();
            JavaScriptSerializer js = new JavaScriptSerializer();

            try
            {
                // The raw property string is passed on unchanged for the helper to interpret.
                JsonData.HTML = StoreHelper.BindBreadcrumb(pageId, moduleId, categoryId,strArrProperty);
                JsonData.Status = true;
            }
            catch (System.Exception ex)
            {
                JsonData.Message = ex.Message;
            }

            return js.Serialize(JsonData);
        }

        [WebMethod]
        public string BindFilterCategory(Guid storeGuid, int pageId, int moduleId, int categoryId, string strArrProperty)
        {
            var JsonData = new JsonData();
            JavaScriptSerializer js = new JavaScriptSerializer();

            try
            {
                JsonData.HTML = StoreHelper.BindFilterCategory(storeGuid,pageId, moduleId, categoryId, strArrProperty);
                JsonData.Status = true;
            }
            catch (System.Exception ex)
            {
                JsonData.Message = ex.Message;
            }

            return js.Serialize(JsonData);
        }
    }
}
