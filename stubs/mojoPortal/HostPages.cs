// Host stand-in: code of the CMS's own pages in stubs/mojoPortal/site/ (the CMS page, sign-in, access denied,
// module settings with "delete module", and "delete site").
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using mojoPortal.Business;
using mojoPortal.Business.WebHelpers;
using mojoPortal.Web.Framework;

namespace mojoPortal.Web.UI.Pages
{
    /// <summary>/Default.aspx?pageid=N: the modules of page N in the master's left, center and right panes.</summary>
    public class CmsPage : mojoBasePage
    {
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            PageSettings page = CurrentPage;
            if (page.PageId == -1) { AdminPage.NotFound(this); return; }
            if (!UserCanViewPage(-1))
            {
                if (Request.IsAuthenticated) { SiteUtils.RedirectToAccessDeniedPage(); } else { SiteUtils.RedirectToLoginPage(this); }
                return;
            }
            Title = SiteUtils.FormatPageTitle(siteSettings, page.PageName);
            LoadModules(page, "left", FindInMaster("leftContent"));
            LoadModules(page, "center", FindInMaster("mainContent"));
            LoadModules(page, "right", FindInMaster("rightContent"));
            ShowColumns(true, true, 0);
        }
    }

    /// <summary>~/Secure/Login.aspx: e-mail and password from mp_users; ?signout=true signs out.</summary>
    public class LoginPage : mojoBasePage
    {
        protected TextBox txtEmail;
        protected TextBox txtPassword;
        protected Button btnLogin;
        protected Label lblError;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            btnLogin.Click += btnLogin_Click;
            Title = SiteUtils.FormatPageTitle(siteSettings, "Sign in");
            if (WebUtils.ParseBoolFromQueryString("signout", false))
            {
                FormsAuthentication.SignOut();
                WebUtils.SetupRedirect(this, SiteRoot + "/");
            }
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            SiteUser user = SiteUser.Login(siteSettings.SiteId, txtEmail.Text.Trim(), txtPassword.Text);
            if (user == null)
            {
                lblError.Text = "The e-mail or the password is wrong.";
                return;
            }
            FormsAuthentication.SetAuthCookie(user.Email, false);
            WebUtils.SetupRedirect(this, FormsAuthentication.GetRedirectUrl(user.Email, false));
        }
    }

    public class AccessDeniedPage : mojoBasePage
    {
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            Title = SiteUtils.FormatPageTitle(siteSettings, "Access denied");
        }
    }

    /// <summary>Admins only: signs in a visitor, turns away other users.</summary>
    public class AdminPage : mojoBasePage
    {
        /// <summary>Answers 404 with no content.</summary>
        internal static void NotFound(Page page)
        {
            page.Response.StatusCode = 404;
            page.Response.SuppressContent = true;
            page.Visible = false;
            HttpContext.Current.ApplicationInstance.CompleteRequest();
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (WebUser.IsAdmin) { return; }
            if (Request.IsAuthenticated) { SiteUtils.RedirectToAccessDeniedPage(); } else { SiteUtils.RedirectToLoginPage(this); }
        }
    }

    /// <summary>~/Admin/ModuleSettings.aspx?mid=&amp;pageid=: each setting of the module as a text box, or through the
    /// ISettingControl its row names; Save writes them back. "Delete module" calls the content delete handlers
    /// configured for the module's feature, then deletes the module.</summary>
    public class ModuleSettingsPage : AdminPage
    {
        protected Literal litModule;
        protected PlaceHolder phSettings;
        protected Button btnSave;
        protected Button btnDelete;
        protected HyperLink lnkBack;
        private readonly List<KeyValuePair<string, Control>> editors = new List<KeyValuePair<string, Control>>();
        private Module module;
        private int pageId;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (!WebUser.IsAdmin) { return; }
            module = Module.Load(WebUtils.ParseInt32FromQueryString("mid", -1));
            pageId = WebUtils.ParseInt32FromQueryString("pageid", -1);
            if (module == null) { NotFound(this); return; }
            Title = SiteUtils.FormatPageTitle(siteSettings, "Settings of " + module.ModuleTitle);
            litModule.Text = HttpUtility.HtmlEncode(module.ModuleTitle + " (" + module.FeatureName + ")");
            lnkBack.NavigateUrl = SiteRoot + "/Default.aspx?pageid=" + pageId.ToInvariantString();
            btnSave.Click += btnSave_Click;
            btnDelete.Click += btnDelete_Click;
            int i = 0;
            foreach (DataRow row in ModuleSettings.GetSettingsTable(module.ModuleId).Rows)
            {
                string controlSrc = row["controlsrc"] as string;
                Control editor = !string.IsNullOrEmpty(controlSrc) && File.Exists(Server.MapPath(controlSrc))
                    ? LoadControl(controlSrc) : new TextBox { Columns = 60 };
                editor.ID = "setting" + (i++).ToInvariantString();
                phSettings.Controls.Add(new LiteralControl("<div class=\"settingrow\"><label>" + HttpUtility.HtmlEncode((string)row["settingname"]) + "</label> "));
                phSettings.Controls.Add(editor);
                phSettings.Controls.Add(new LiteralControl("</div>"));
                editors.Add(new KeyValuePair<string, Control>((string)row["settingname"], editor));
                if (IsPostBack) { continue; }
                string value = (string)row["settingvalue"];
                if (editor is ISettingControl) { ((ISettingControl)editor).SetValue(value); } else { ((TextBox)editor).Text = value; }
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            foreach (KeyValuePair<string, Control> editor in editors)
            {
                ISettingControl settingControl = editor.Value as ISettingControl;
                string value = settingControl != null ? settingControl.GetValue() : ((TextBox)editor.Value).Text;
                ModuleSettings.UpdateModuleSetting(module.ModuleId, editor.Key, value);
            }
            WebUtils.SetupRedirect(this, Request.RawUrl);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            foreach (ContentDeleteHandlerProvider provider in ContentDeleteHandlerProvider.ForFeature(module.FeatureGuid))
            {
                provider.DeleteContent(module.ModuleId, module.ModuleGuid);
            }
            Module.Delete(module.ModuleId);
            WebUtils.SetupRedirect(this, SiteRoot + "/Default.aspx?pageid=" + pageId.ToInvariantString());
        }
    }

    /// <summary>~/Admin/DeleteSite.aspx: calls the site pre-delete handlers configured in web.config. The stand-in
    /// serves only this one site, so its own site row stays.</summary>
    public class DeleteSitePage : AdminPage
    {
        protected Button btnDeleteSite;
        protected Label lblResult;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (!WebUser.IsAdmin) { return; }
            Title = SiteUtils.FormatPageTitle(siteSettings, "Delete site");
            btnDeleteSite.Click += btnDeleteSite_Click;
        }

        private void btnDeleteSite_Click(object sender, EventArgs e)
        {
            foreach (SitePreDeleteHandlerProvider provider in SitePreDeleteHandlerProvider.All())
            {
                provider.DeleteSiteContent(siteSettings.SiteId);
            }
            lblResult.Text = "The site's content was deleted.";
        }
    }
}
