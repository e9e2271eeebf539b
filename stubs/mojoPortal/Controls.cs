// Host stand-in: the CMS's general web controls (labels, pager, date picker, captcha, watermark, editor,
// analytics transaction records), each rendering plain HTML and calling no outside service.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace mojoPortal.Web.Controls
{
    /// <summary>A label; its markup sets the text, e.g. with a resource expression.</summary>
    public class SiteLabel : Label
    {
    }

    /// <summary>Decorative corner of a box; renders its children only.</summary>
    public class CornerRounderTop : Control
    {
    }

    /// <summary>Decorative corner of a box; renders its children only.</summary>
    public class CornerRounderBottom : Control
    {
    }

    /// <summary>A text box showing its watermark as the HTML placeholder.</summary>
    public class WatermarkTextBox : TextBox
    {
        public string Watermark
        {
            get { return (string)ViewState["Watermark"] ?? string.Empty; }
            set { ViewState["Watermark"] = value; }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            if (Watermark.Length > 0) { writer.AddAttribute("placeholder", Watermark); }
        }
    }

    /// <summary>A text box with the jQuery UI date picker (month/day/year).</summary>
    public class DatePickerControl : WebControl, IPostBackDataHandler
    {
        public string Text
        {
            get { return (string)ViewState["Text"] ?? string.Empty; }
            set { ViewState["Text"] = value; }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, Text);
            AddAttributesToRender(writer);
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
            writer.Write("<script type=\"text/javascript\">$(function(){ $('#" + ClientID + "').datepicker(); });</script>");
        }

        public bool LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
        {
            Text = postCollection[postDataKey] ?? string.Empty;
            return false;
        }

        public void RaisePostDataChangedEvent()
        {
        }
    }

    /// <summary>Page links 1..PageCount (a window of ten around the current one, with first/last when asked);
    /// a click posts back and raises Command with the page number as the argument.</summary>
    public class CutePager : WebControl, IPostBackEventHandler
    {
        public event CommandEventHandler Command;

        public CutePager() : base(HtmlTextWriterTag.Div)
        {
        }

        /// <summary>The current page, from 1.</summary>
        public int CurrentIndex
        {
            get { return (int?)ViewState["CurrentIndex"] ?? 1; }
            set { ViewState["CurrentIndex"] = value; }
        }

        public int PageCount
        {
            get { return (int?)ViewState["PageCount"] ?? 1; }
            set { ViewState["PageCount"] = value; }
        }

        public bool ShowFirstLast
        {
            get { return (bool?)ViewState["ShowFirstLast"] ?? false; }
            set { ViewState["ShowFirstLast"] = value; }
        }

        public string PageInfoCssClass { get; set; } = "pageinfo";

        /// <summary>The link of a page.</summary>
        protected virtual string PageLink(int page)
        {
            return Page.ClientScript.GetPostBackClientHyperlink(this, page.ToString(CultureInfo.InvariantCulture));
        }

        private void RenderLink(HtmlTextWriter writer, int page, string text)
        {
            if (page == CurrentIndex)
            {
                writer.Write("<span class=\"selectedpage\">" + text + "</span> ");
                return;
            }
            writer.Write("<a class=\"pagelink\" href=\"" + PageLink(page) + "\">" + text + "</a> ");
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            int count = Math.Max(PageCount, 1), current = Math.Min(Math.Max(CurrentIndex, 1), count);
            writer.Write("<span class=\"" + PageInfoCssClass + "\">" + current + " / " + count + "</span> ");
            int first = Math.Max(1, current - 5), last = Math.Min(count, first + 9);
            if (ShowFirstLast && first > 1) { RenderLink(writer, 1, "&laquo;"); }
            if (current > 1) { RenderLink(writer, current - 1, "&lsaquo;"); }
            for (int i = first; i <= last; i++) { RenderLink(writer, i, i.ToString(CultureInfo.InvariantCulture)); }
            if (current < count) { RenderLink(writer, current + 1, "&rsaquo;"); }
            if (ShowFirstLast && last < count) { RenderLink(writer, count, "&raquo;"); }
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            int page = int.Parse(eventArgument, CultureInfo.InvariantCulture);
            CurrentIndex = page;
            if (Command != null) { Command(this, new CommandEventArgs("Page", page)); }
        }
    }

    public interface ICaptcha
    {
        /// <summary>The id of the answer's input.</summary>
        string ControlID { set; }
    }

    /// <summary>A sum of two small numbers to answer; a validator of the page (Page.IsValid).</summary>
    public class CaptchaControl : WebControl, ICaptcha, IValidator
    {
        private string controlId = "captcha";
        private int a, b;

        /// <summary>
        /// ProviderName and both reCAPTCHA keys are stored but never read in this stub, which
        /// always shows its own sum of two numbers; the real control picks its captcha through the
        /// named provider.
        /// </summary>
        public string ProviderName { get; set; }
        public string RecaptchaPrivateKey { get; set; }
        public string RecaptchaPublicKey { get; set; }
        public ICaptcha Captcha { get { return this; } }
        public string ControlID { set { controlId = value; } }
        public bool IsValid { get; set; } = true;
        public string ErrorMessage { get; set; } = "The answer is not right.";

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            Page.Validators.Add(this);
        }

        public void Validate()
        {
            int given;
            IsValid = int.TryParse(Page.Request.Form[controlId], out given) && given == ((int?)ViewState["Answer"] ?? -1);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Random random = new Random();
            a = random.Next(1, 10);
            b = random.Next(1, 10);
            ViewState["Answer"] = a + b;
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.Write("<label for=\"" + controlId + "\">" + a + " + " + b + " = </label><input type=\"text\" id=\"" + controlId + "\" name=\"" + controlId + "\" size=\"3\" />");
            if (!IsValid) { writer.Write(" <span class=\"captchaerror\">" + ErrorMessage + "</span>"); }
        }
    }
}

namespace mojoPortal.Web.Controls.google
{
    public class AnalyticsTransaction
    {
        public string OrderId { get; set; }
        public string StoreName { get; set; }
        public string Total { get; set; }
        public string Tax { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public List<AnalyticsTransactionItem> Items { get; } = new List<AnalyticsTransactionItem>();

        /// <summary>An order id and a total are required.</summary>
        public bool IsValid()
        {
            return !string.IsNullOrEmpty(OrderId) && !string.IsNullOrEmpty(Total);
        }
    }

    public class AnalyticsTransactionItem
    {
        public string OrderId { get; set; }
        public string Sku { get; set; }
        public string ProductName { get; set; }
        public string Category { get; set; }
        public string Price { get; set; }
        public string Quantity { get; set; }
    }
}

namespace mojoPortal.Web.Editor
{
    public enum ToolBar
    {
        FullWithTemplates
    }

    public interface IWebEditor
    {
        ToolBar ToolBar { set; }
        Unit Height { set; }
    }

    /// <summary>The editor: a multi-line text box.</summary>
    public class EditorControl : Panel, INamingContainer
    {
        private readonly TextAreaEditor editor = new TextAreaEditor { ID = "text", TextMode = TextBoxMode.MultiLine, Width = Unit.Percentage(100) };

        public EditorControl()
        {
            Controls.Add(editor);
        }

        public string Text
        {
            get { return editor.Text; }
            set { editor.Text = value; }
        }

        public IWebEditor WebEditor { get { return editor; } }

        private class TextAreaEditor : TextBox, IWebEditor
        {
            /// <summary>A text area has no tool bar; kept for callers.</summary>
            public ToolBar ToolBar { get; set; }
        }
    }
}
