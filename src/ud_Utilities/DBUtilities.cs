/*
 * Queries mp_modules for one feature's modules in one site, passing the feature and site values as
 * named parameters, and returns the first table of the result; sorting by moduleid after
 * moduletitle keeps rows with equal titles in a fixed order.
 */
using System;
using System.Data;

namespace ud_Utilities
{
    public class DBUtilities
    {
        /// <summary>The site's modules of a feature: columns ModuleID and ModuleTitle.</summary>
        public DataTable GetModuleByModuleGuid(Guid featureGuid, int siteId)
        {
            return eStore.Business.Db.DataSet(new[] { "Modules" }, new[]
            {
                "select moduleid as \"ModuleID\", moduletitle as \"ModuleTitle\" from mp_modules"
                    + " where featureguid = @feature and siteid = @site order by moduletitle, moduleid"
            }, "feature", featureGuid, "site", siteId).Tables[0];
        }
    }
}
