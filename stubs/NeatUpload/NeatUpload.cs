// Upload stand-in: file inputs over the request's posted files (the form is set to post multipart), and a
// progress bar shown while a trigger button posts the form.
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Brettle.Web.NeatUpload
{
    /// <summary>One file input; HasFile, FileName and FileContent come from the posted file.</summary>
    public class InputFile : FileUpload
    {
        public int ContentLength { get { return PostedFile == null ? 0 : PostedFile.ContentLength; } }
    }

    /// <summary>A file input that takes several files at once.</summary>
    public class MultiFile : FileUpload
    {
        public UploadedFile[] Files
        {
            get
            {
                HttpFileCollection posted = Page.Request.Files;
                List<UploadedFile> files = new List<UploadedFile>();
                for (int i = 0; i < posted.Count; i++)
                {
                    if (posted.AllKeys[i] == UniqueID) { files.Add(new UploadedFile(posted[i])); }
                }
                return files.ToArray();
            }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute("multiple", "multiple");
            base.AddAttributesToRender(writer);
        }
    }

    public class UploadedFile
    {
        private readonly HttpPostedFile file;

        public UploadedFile(HttpPostedFile file)
        {
            this.file = file;
        }

        public string FileName { get { return Path.GetFileName(file.FileName); } }

        public int ContentLength { get { return file.ContentLength; } }

        public Stream InputStream { get { return file.InputStream; } }
    }

    /// <summary>Its content stays hidden until a trigger's click posts the form (client validation passing).</summary>
    public class ProgressBar : Panel
    {
        private readonly List<Control> triggers = new List<Control>();

        public void AddTrigger(Control control)
        {
            triggers.Add(control);
        }

        protected override void OnPreRender(System.EventArgs e)
        {
            base.OnPreRender(e);
            Style[HtmlTextWriterStyle.Display] = "none";
            foreach (Control trigger in triggers)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), ClientID + "_" + trigger.ClientID,
                    "document.getElementById('" + trigger.ClientID + "').addEventListener('click', function () {" +
                    " if (window.Page_IsValid !== false) { document.getElementById('" + ClientID + "').style.display = 'block'; } });", true);
            }
        }
    }
}
