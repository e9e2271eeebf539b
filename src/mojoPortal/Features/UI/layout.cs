using System.Security.Principal;
using System.Web;
using System.Web.Configuration;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using mojoPortal.Net;
using mojoPortal.Web.UI;
using mojoPortal.Business;
using mojoPortal.Web.Controls;
using log4net;
using mojoPortal.Web;

namespace mojoPortal.Features.UI
{
    public partial class layout : System.Web.UI.MasterPage
    {
       


    }
}
