using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web.Caching;
using System.Web.UI.WebControls;

namespace ud_Utilities
{
    public static class Utilities
    {
        /// <summary>The first maxLength characters and the suffix, or the whole text when it is not longer.</summary>
        public static string CutString(string input, int maxLength, string suffix)
        {
            if (input == null) return string.Empty;
            return input.Length <= maxLength ? input : input.Substring(0, maxLength) + suffix;
        }

        /// <summary>The full image of a thumbnail: "name_t.jpg" gives "name.jpg"; other names stay.</summary>
        public static string GetRealImageUrl(string thumbnailUrl)
        {
            int dot = thumbnailUrl.LastIndexOf('.');
            string name = dot < 0 ? thumbnailUrl : thumbnailUrl.Substring(0, dot);
            return name.EndsWith("_t") ? name.Substring(0, name.Length - 2) + thumbnailUrl.Substring(name.Length) : thumbnailUrl;
        }

        /// <summary>The text without Vietnamese (and other) diacritics: "Đồng hồ" gives "Dong ho".</summary>
        public static string ConvertToUnsign(string input)
        {
            var text = new StringBuilder();
            foreach (char c in input.Normalize(NormalizationForm.FormD))
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark) text.Append(c);
            }
            return text.ToString().Normalize(NormalizationForm.FormC).Replace('đ', 'd').Replace('Đ', 'D');
        }

        /// <summary>The button asks the message (OK/Cancel) before it posts back.</summary>
        public static void AddConfirmButton(ImageButton button, string message)
        {
            button.OnClientClick = "return confirm('" + message.Replace("\\", "\\\\").Replace("'", "\\'") + "');";
        }

        public static void ClearApplicationCache(Cache cache)
        {
            foreach (string key in cache.Cast<DictionaryEntry>().Select(e => (string)e.Key).ToList())
            {
                cache.Remove(key);
            }
        }

        /// <summary>Whether the extension (".jpg") is one of the app setting's list (".jpg|.png"), whatever its case.</summary>
        public static bool IsValidFileExtension(string fileExtension, string allowedExtensionsAppSettingKey)
        {
            return ConfigurationManager.AppSettings[allowedExtensionsAppSettingKey].Split('|')
                .Any(e => string.Equals(e, fileExtension, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Whether the size is within the app setting's maximum (in KB).</summary>
        public static bool IsValidFileSize(double fileSizeInKB, string maxSizeAppSettingKey)
        {
            return fileSizeInKB <= double.Parse(ConfigurationManager.AppSettings[maxSizeAppSettingKey], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The size that fits the original into maxWidth x maxHeight keeping its shape, never
        /// larger than the original; a limit of 0 gives 0 (the caller then keeps the original size).
        /// </summary>
        public static void ResizeImage(ref int newWidth, ref int newHeight, int maxWidth, int maxHeight, int originalWidth, int originalHeight)
        {
            double scale = Math.Min(1, Math.Min((double)maxWidth / originalWidth, (double)maxHeight / originalHeight));
            newWidth = (int)Math.Round(originalWidth * scale);
            newHeight = (int)Math.Round(originalHeight * scale);
        }

        public static DataTable LINQToDataTable<T>(IEnumerable<T> items)
        {
            return new LinqToDataTable().ToDataTable(items);
        }
    }
}
