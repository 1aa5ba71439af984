// Stand-in for the commercial FastReport .NET engine (not served): fonts for laying out and writing PDF,
// measured with PDFsharp so that the layout fits the PDF it writes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using PdfSharp.Drawing;
using PdfSharp.Fonts;

namespace FastReport
{
    internal static class Fonts
    {
        private static readonly XGraphics measure;
        private static readonly Dictionary<Font, XFont> cache = new Dictionary<Font, XFont>();

        static Fonts()
        {
            if (GlobalFontSettings.FontResolver == null) GlobalFontSettings.FontResolver = new FileFontResolver();
            measure = XGraphics.CreateMeasureContext(new XSize(10000, 10000), XGraphicsUnit.Point, XPageDirection.Downwards);
        }

        /// <summary>The PDF font of a GDI+ font, sized in report pixels.</summary>
        public static XFont ToXFont(Font font)
        {
            lock (cache)
            {
                XFont xfont;
                if (!cache.TryGetValue(font, out xfont))
                {
                    XFontStyleEx style = (font.Bold ? XFontStyleEx.Bold : 0) | (font.Italic ? XFontStyleEx.Italic : 0);
                    cache[font] = xfont = new XFont(font.Name, font.SizeInPoints * 96 / 72, style);
                }
                return xfont;
            }
        }

        public static float TextWidth(string text, Font font)
        {
            lock (cache) return (float)measure.MeasureString(text, ToXFont(font)).Width;
        }

        public static float LineHeight(Font font) { return (float)ToXFont(font).GetHeight(); }
    }

    /// <summary>Finds a font's file among the system's fonts by its family name; falls back to a sans-serif one.</summary>
    internal class FileFontResolver : IFontResolver
    {
        private static readonly string[] FALLBACKS = { "DejaVu Sans", "Liberation Sans", "Arial" };
        private readonly List<string> files = new string[] { Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "/usr/share/fonts", "/usr/local/share/fonts" }
            .Where(d => d.Length > 0 && Directory.Exists(d))
            .SelectMany(d => Directory.GetFiles(d, "*.ttf", SearchOption.AllDirectories)).ToList();

        private static string Key(string s) { return new string(s.ToLowerInvariant().Where(char.IsLetterOrDigit).ToArray()); }

        private string Find(string family, bool bold, bool italic)
        {
            string key = Key(family);
            var matches = files.Where(f => Key(Path.GetFileNameWithoutExtension(f)).StartsWith(key)).ToList();
            Func<string, bool> isBold = f => Key(Path.GetFileNameWithoutExtension(f)).Substring(key.Length).Contains("b");
            Func<string, bool> isItalic = f => { string rest = Key(Path.GetFileNameWithoutExtension(f)).Substring(key.Length); return rest.Contains("i") || rest.Contains("oblique"); };
            return matches.Where(f => isBold(f) == bold && isItalic(f) == italic).OrderBy(f => f.Length).FirstOrDefault()
                ?? matches.OrderBy(f => f.Length).FirstOrDefault();
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            string file = Find(familyName, isBold, isItalic)
                ?? FALLBACKS.Select(f => Find(f, isBold, isItalic)).FirstOrDefault(f => f != null)
                ?? files.FirstOrDefault();
            return file == null ? null : new FontResolverInfo(file);
        }

        public byte[] GetFont(string faceName) { return File.ReadAllBytes(faceName); }
    }
}
