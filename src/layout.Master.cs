using System;

namespace eStore.UI
{
/// <summary>
/// Master page with no logic of its own; content pages provide the markup.
/// </summary>
public class layout : System.Web.UI.MasterPage
{
    /// <summary>
    /// The page_ load.
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="e">
    /// The e.
    /// </param>
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
}
