// Chart control stand-in: raises RenderGraph with a master pane holding one graph pane, draws it with the
// ZedGraph package into a PNG under RenderedImagePath and renders an <img> of it.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ZedGraph.Web
{
    public delegate void ZedGraphWebControlEventHandler(ZedGraphWeb webObject, Graphics g, MasterPane pane);

    public class ZedGraphWeb : WebControl
    {
        public event ZedGraphWebControlEventHandler RenderGraph;

        /// <summary>Site-relative folder ("~/...") the PNG is written to and served from.</summary>
        public string RenderedImagePath { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            int width = Width.IsEmpty ? 400 : (int)Width.Value;
            int height = Height.IsEmpty ? 250 : (int)Height.Value;
            string fileName = ClientID + ".png";
            using (Bitmap bitmap = new Bitmap(width, height))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                RectangleF rect = new RectangleF(0, 0, width, height);
                MasterPane master = new MasterPane(string.Empty, rect);
                master.Title.IsVisible = false;
                master.Add(new GraphPane(rect, string.Empty, string.Empty, string.Empty));
                master.SetLayout(g, PaneLayout.SingleRow);
                RenderGraph?.Invoke(this, g, master);
                master.Draw(g);
                string folder = Context.Server.MapPath(RenderedImagePath);
                Directory.CreateDirectory(folder);
                // This stub always saves a PNG file and always writes an img tag for it, whereas
                // ZedGraph's control picks the image format through its OutputFormat property and
                // can also send the image itself through its RenderMode setting.
                bitmap.Save(Path.Combine(folder, fileName), ImageFormat.Png);
            }
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddAttribute(HtmlTextWriterAttribute.Src,
                ResolveUrl(RenderedImagePath.TrimEnd('/') + "/" + fileName) + "?" + DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
            writer.AddAttribute(HtmlTextWriterAttribute.Width, width.ToString(CultureInfo.InvariantCulture));
            writer.AddAttribute(HtmlTextWriterAttribute.Height, height.ToString(CultureInfo.InvariantCulture));
            writer.AddAttribute(HtmlTextWriterAttribute.Alt, string.Empty);
            if (!string.IsNullOrEmpty(CssClass)) { writer.AddAttribute(HtmlTextWriterAttribute.Class, CssClass); }
            writer.RenderBeginTag(HtmlTextWriterTag.Img);
            writer.RenderEndTag();
        }
    }
}
