// Stand-in for Xfinium.Pdf.Graphics (paid, not served): text, lines, fonts, pens and brushes drawn with PDFsharp.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Security.Cryptography;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace Xfinium.Pdf.Graphics
{
	public enum PdfStandardFontFace { Helvetica, HelveticaBold, HelveticaOblique, Courier, CourierBold, CourierOblique }
	public enum PdfStringHorizontalAlign { Left, Center }
	public enum PdfStringVerticalAlign { Top }

	/// <summary>Page coordinates in points from the top left corner, as in Xfinium.</summary>
	public class PdfGraphics
	{
		readonly PdfSharp.Pdf.PdfPage _page;
		XGraphics _graphics;

		internal PdfGraphics(PdfSharp.Pdf.PdfPage page) { _page = page; }

		XGraphics Canvas => _graphics ??= XGraphics.FromPdfPage(_page, XGraphicsPdfPageOptions.Append);

		/// <summary>X is the left edge or the centre of the text, Y its top.</summary>
		public void DrawString(string text, PdfStringAppearanceOptions appearance, PdfStringLayoutOptions layout)
		{
			XStringFormat format = layout.HorizontalAlign == PdfStringHorizontalAlign.Center ? XStringFormats.TopCenter : XStringFormats.TopLeft;
			Canvas.DrawString(text, appearance.Font.Font, appearance.Brush.Brush, new XPoint(layout.X, layout.Y), format);
		}

		public void DrawLine(PdfPen pen, double x1, double y1, double x2, double y2) => Canvas.DrawLine(pen.Pen, x1, y1, x2, y2);

		public void CompressAndClose()
		{
			_graphics?.Dispose();
			_graphics = null;
		}
	}

	public class PdfStringAppearanceOptions
	{
		public PdfBrush Brush { get; set; }
		public PdfFont Font { get; set; }
	}

	public class PdfStringLayoutOptions
	{
		public PdfStringHorizontalAlign HorizontalAlign { get; set; }
		public PdfStringVerticalAlign VerticalAlign { get; set; }
		public double X { get; set; }
		public double Y { get; set; }
	}

	public class PdfBrush
	{
		/// <summary>
		/// Always black here, whereas a brush in the real library paints with the colour it was
		/// made with.
		/// </summary>
		internal XBrush Brush => XBrushes.Black;
	}

	public class PdfRgbColor
	{
		/// <summary>
		/// Black is the only colour here; the real library also builds colours from red, green and
		/// blue values.
		/// </summary>
		PdfRgbColor(XColor color) { Color = color; }

		internal XColor Color { get; }

		public static PdfRgbColor Black { get; } = new PdfRgbColor(XColors.Black);
	}

	public class PdfPen
	{
		public PdfPen(PdfRgbColor color, double width) { Pen = new XPen(color.Color, width); }

		internal XPen Pen { get; }
	}

	public abstract class PdfFont
	{
		static PdfFont()
		{
			GlobalFontSettings.FontResolver ??= new DebianFontResolver();
		}

		internal XFont Font { get; set; }

		protected static XFont Create(string family, double size, XFontStyleEx style) => new XFont(family, size, style, new XPdfFontOptions(PdfFontEncoding.Unicode));
	}

	/// <summary>Helvetica is drawn with DejaVu Sans and Courier with DejaVu Sans Mono (Debian's fonts-dejavu-core); oblique is slanted.</summary>
	public class PdfStandardFont : PdfFont
	{
		public PdfStandardFont(PdfStandardFontFace face, double size)
		{
			bool mono = face >= PdfStandardFontFace.Courier;
			XFontStyleEx style = face switch
			{
				PdfStandardFontFace.HelveticaBold or PdfStandardFontFace.CourierBold => XFontStyleEx.Bold,
				PdfStandardFontFace.HelveticaOblique or PdfStandardFontFace.CourierOblique => XFontStyleEx.Italic,
				_ => XFontStyleEx.Regular
			};
			Font = Create(mono ? DebianFontResolver.Mono : DebianFontResolver.Sans, size, style);
		}
	}

	/// <summary>A TrueType font read from a stream; PDFsharp always embeds the glyphs used.</summary>
	public class PdfUnicodeTrueTypeFont : PdfFont
	{
		public PdfUnicodeTrueTypeFont(Stream stream, double size, bool embed)
		{
			var bytes = new MemoryStream();
			stream.CopyTo(bytes);
			Font = Create(DebianFontResolver.Add(bytes.ToArray()), size, XFontStyleEx.Regular);
		}
	}

	class DebianFontResolver : IFontResolver
	{
		public const string Sans = "DejaVu Sans";
		public const string Mono = "DejaVu Sans Mono";
		const string Folder = "/usr/share/fonts/truetype/dejavu/";
		const string StreamPrefix = "stream:";

		static readonly ConcurrentDictionary<string, byte[]> _streamFonts = new ConcurrentDictionary<string, byte[]>();

		/// <summary>Registers a font file's bytes under a family name made from their hash and returns that name.</summary>
		public static string Add(byte[] font)
		{
			string family = StreamPrefix + Convert.ToHexString(SHA256.HashData(font));
			_streamFonts.TryAdd(family, font);
			return family;
		}

		public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
		{
			if (familyName.StartsWith(StreamPrefix, StringComparison.Ordinal))
				return new FontResolverInfo(familyName, isBold, isItalic);
			string file = (familyName == Mono ? "DejaVuSansMono" : "DejaVuSans") + (isBold ? "-Bold" : "") + ".ttf";
			return new FontResolverInfo(Folder + file, false, isItalic);
		}

		public byte[] GetFont(string faceName) => _streamFonts.TryGetValue(faceName, out byte[] font) ? font : File.ReadAllBytes(faceName);
	}
}
