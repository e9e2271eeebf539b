// AJAX stand-ins: the page's AJAX manager and loading panel as plain containers (the pages post back
// whole), and the script manager the site master holds.
using System.Web.UI;

namespace Telerik.Web.UI
{
    public class RadAjaxManager : Control
    {
    }

    public class RadAjaxLoadingPanel : Control
    {
    }

    public class RadScriptManager : ScriptManager
    {
    }
}
