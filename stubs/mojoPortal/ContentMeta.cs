// Host stand-in: content meta (meta elements and link elements for a piece of content, e.g. a product),
// kept in the host tables mp_contentmeta and mp_contentmetalinks.
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web;
using mojoPortal.Data;

namespace mojoPortal.Business
{
    public class ContentMeta
    {
        public Guid Guid { get; set; } = Guid.NewGuid();
        public Guid SiteGuid { get; set; }
        public Guid ModuleGuid { get; set; }
        public Guid ContentGuid { get; set; }
        public string Name { get; set; } = string.Empty;
        public string Scheme { get; set; } = string.Empty;
        public string LangCode { get; set; } = string.Empty;
        public string Dir { get; set; } = string.Empty;
        public string MetaContent { get; set; } = string.Empty;
        public int SortRank { get; set; } = 3;
        public Guid CreatedBy { get; set; }
        public Guid LastModBy { get; set; }
    }

    public class ContentMetaLink
    {
        public Guid Guid { get; set; } = Guid.NewGuid();
        public Guid SiteGuid { get; set; }
        public Guid ModuleGuid { get; set; }
        public Guid ContentGuid { get; set; }
        public string Rel { get; set; } = string.Empty;
        public string Href { get; set; } = string.Empty;
        public string HrefLang { get; set; } = string.Empty;
        public int SortRank { get; set; } = 3;
        public Guid CreatedBy { get; set; }
        public Guid LastModBy { get; set; }
    }

    /// <summary>Loads and saves content meta; sort ranks are spaced by 3 so a move by 3 passes one neighbour.</summary>
    public class ContentMetaRespository
    {
        private static object OrNull(Guid g) { return g == Guid.Empty ? null : (object)g; }

        private static ContentMeta ToMeta(DataRow r)
        {
            return new ContentMeta
            {
                Guid = (Guid)r["guid"], SiteGuid = (Guid)r["siteguid"], ModuleGuid = (Guid)r["moduleguid"], ContentGuid = (Guid)r["contentguid"],
                Name = (string)r["name"], Scheme = (string)r["scheme"], LangCode = (string)r["langcode"], Dir = (string)r["dir"],
                MetaContent = (string)r["metacontent"], SortRank = (int)r["sortrank"],
                CreatedBy = r["createdby"] as Guid? ?? Guid.Empty, LastModBy = r["lastmodby"] as Guid? ?? Guid.Empty
            };
        }

        private static ContentMetaLink ToLink(DataRow r)
        {
            return new ContentMetaLink
            {
                Guid = (Guid)r["guid"], SiteGuid = (Guid)r["siteguid"], ModuleGuid = (Guid)r["moduleguid"], ContentGuid = (Guid)r["contentguid"],
                Rel = (string)r["rel"], Href = (string)r["href"], HrefLang = (string)r["hreflang"], SortRank = (int)r["sortrank"],
                CreatedBy = r["createdby"] as Guid? ?? Guid.Empty, LastModBy = r["lastmodby"] as Guid? ?? Guid.Empty
            };
        }

        public List<ContentMeta> FetchByContent(Guid contentGuid)
        {
            List<ContentMeta> list = new List<ContentMeta>();
            foreach (DataRow r in Db.Table("select * from mp_contentmeta where contentguid = @c order by sortrank, name", "@c", contentGuid).Rows)
            {
                list.Add(ToMeta(r));
            }
            return list;
        }

        public ContentMeta Fetch(Guid guid)
        {
            DataRow r = Db.Row("select * from mp_contentmeta where guid = @g", "@g", guid);
            return r == null ? null : ToMeta(r);
        }

        public void Save(ContentMeta m)
        {
            Db.Execute("insert into mp_contentmeta (guid, siteguid, moduleguid, contentguid, name, scheme, langcode, dir, metacontent, sortrank, createdby, lastmodby)"
                + " values (@guid, @siteguid, @moduleguid, @contentguid, @name, @scheme, @langcode, @dir, @metacontent, @sortrank, @createdby, @lastmodby)"
                + " on conflict (guid) do update set siteguid = excluded.siteguid, moduleguid = excluded.moduleguid, contentguid = excluded.contentguid,"
                + " name = excluded.name, scheme = excluded.scheme, langcode = excluded.langcode, dir = excluded.dir, metacontent = excluded.metacontent,"
                + " sortrank = excluded.sortrank, lastmodby = excluded.lastmodby, lastmodutc = now()",
                "@guid", m.Guid, "@siteguid", m.SiteGuid, "@moduleguid", m.ModuleGuid, "@contentguid", m.ContentGuid, "@name", m.Name ?? string.Empty,
                "@scheme", m.Scheme ?? string.Empty, "@langcode", m.LangCode ?? string.Empty, "@dir", m.Dir ?? string.Empty,
                "@metacontent", m.MetaContent ?? string.Empty, "@sortrank", m.SortRank, "@createdby", OrNull(m.CreatedBy), "@lastmodby", OrNull(m.LastModBy));
        }

        public void Save(ContentMetaLink m)
        {
            Db.Execute("insert into mp_contentmetalinks (guid, siteguid, moduleguid, contentguid, rel, href, hreflang, sortrank, createdby, lastmodby)"
                + " values (@guid, @siteguid, @moduleguid, @contentguid, @rel, @href, @hreflang, @sortrank, @createdby, @lastmodby)"
                + " on conflict (guid) do update set siteguid = excluded.siteguid, moduleguid = excluded.moduleguid, contentguid = excluded.contentguid,"
                + " rel = excluded.rel, href = excluded.href, hreflang = excluded.hreflang, sortrank = excluded.sortrank, lastmodby = excluded.lastmodby, lastmodutc = now()",
                "@guid", m.Guid, "@siteguid", m.SiteGuid, "@moduleguid", m.ModuleGuid, "@contentguid", m.ContentGuid, "@rel", m.Rel ?? string.Empty,
                "@href", m.Href ?? string.Empty, "@hreflang", m.HrefLang ?? string.Empty, "@sortrank", m.SortRank,
                "@createdby", OrNull(m.CreatedBy), "@lastmodby", OrNull(m.LastModBy));
        }

        /// <summary>Renumbers the list in its sort order as 3, 6, 9, ... and saves it.</summary>
        public void ResortMeta(List<ContentMeta> metas)
        {
            metas.Sort((a, b) => a.SortRank.CompareTo(b.SortRank));
            for (int i = 0; i < metas.Count; i++)
            {
                metas[i].SortRank = (i + 1) * 3;
                Save(metas[i]);
            }
        }

        public void ResortMeta(List<ContentMetaLink> links)
        {
            links.Sort((a, b) => a.SortRank.CompareTo(b.SortRank));
            for (int i = 0; i < links.Count; i++)
            {
                links[i].SortRank = (i + 1) * 3;
                Save(links[i]);
            }
        }

        /// <summary>The content's meta and link elements as markup for the page head.</summary>
        public string GetMetaString(Guid contentGuid)
        {
            StringBuilder sb = new StringBuilder();
            foreach (ContentMeta m in FetchByContent(contentGuid))
            {
                sb.Append("<meta name=\"" + HttpUtility.HtmlAttributeEncode(m.Name) + "\" content=\"" + HttpUtility.HtmlAttributeEncode(m.MetaContent) + "\"");
                if (m.Scheme.Length > 0) { sb.Append(" scheme=\"" + HttpUtility.HtmlAttributeEncode(m.Scheme) + "\""); }
                if (m.LangCode.Length > 0) { sb.Append(" lang=\"" + HttpUtility.HtmlAttributeEncode(m.LangCode) + "\""); }
                if (m.Dir.Length > 0) { sb.Append(" dir=\"" + HttpUtility.HtmlAttributeEncode(m.Dir) + "\""); }
                sb.Append(" />\n");
            }
            foreach (ContentMetaLink l in FetchLinksByContent(contentGuid))
            {
                sb.Append("<link rel=\"" + HttpUtility.HtmlAttributeEncode(l.Rel) + "\" href=\"" + HttpUtility.HtmlAttributeEncode(l.Href) + "\"");
                if (l.HrefLang.Length > 0) { sb.Append(" hreflang=\"" + HttpUtility.HtmlAttributeEncode(l.HrefLang) + "\""); }
                sb.Append(" />\n");
            }
            return sb.ToString();
        }

        public void Delete(Guid guid)
        {
            Db.Execute("delete from mp_contentmeta where guid = @g", "@g", guid);
        }

        public void DeleteByModule(Guid moduleGuid)
        {
            Db.Execute("delete from mp_contentmeta where moduleguid = @m", "@m", moduleGuid);
            Db.Execute("delete from mp_contentmetalinks where moduleguid = @m", "@m", moduleGuid);
        }

        public int GetNextSortRank(Guid contentGuid)
        {
            return (int)Db.Scalar("select coalesce(max(sortrank), 0) + 3 from mp_contentmeta where contentguid = @c", "@c", contentGuid);
        }

        public List<ContentMetaLink> FetchLinksByContent(Guid contentGuid)
        {
            List<ContentMetaLink> list = new List<ContentMetaLink>();
            foreach (DataRow r in Db.Table("select * from mp_contentmetalinks where contentguid = @c order by sortrank, rel", "@c", contentGuid).Rows)
            {
                list.Add(ToLink(r));
            }
            return list;
        }

        public ContentMetaLink FetchLink(Guid guid)
        {
            DataRow r = Db.Row("select * from mp_contentmetalinks where guid = @g", "@g", guid);
            return r == null ? null : ToLink(r);
        }

        public void DeleteLink(Guid guid)
        {
            Db.Execute("delete from mp_contentmetalinks where guid = @g", "@g", guid);
        }

        public int GetNextLinkSortRank(Guid contentGuid)
        {
            return (int)Db.Scalar("select coalesce(max(sortrank), 0) + 3 from mp_contentmetalinks where contentguid = @c", "@c", contentGuid);
        }
    }

    public class ContentChangedEventArgs : EventArgs
    {
        public bool IsDeleted { get; set; }
    }

    public delegate void ContentChangedEventHandler(object sender, ContentChangedEventArgs e);
}
