// Stand-in for the Xfinium.Pdf package (paid, not served): documents and pages, handing on to PDFsharp, which writes the PDF.
using System.Collections.Generic;
using System.IO;
using Xfinium.Pdf.Graphics;

namespace Xfinium.Pdf
{
	public class PdfFixedDocument
	{
		readonly PdfSharp.Pdf.PdfDocument _document = new PdfSharp.Pdf.PdfDocument();

		public PdfFixedDocument()
		{
			_document.Options.CompressContentStreams = true;
			Pages = new PdfPageCollection(_document);
		}

		public PdfPageCollection Pages { get; }

		/// <summary>Closes the pages' graphics, writes the PDF and leaves the stream open.</summary>
		public void Save(Stream stream)
		{
			foreach (PdfPage page in Pages.Items)
				page.Graphics.CompressAndClose();
			_document.Save(stream, false);
		}
	}

	public class PdfPageCollection
	{
		readonly PdfSharp.Pdf.PdfDocument _document;

		internal PdfPageCollection(PdfSharp.Pdf.PdfDocument document) { _document = document; }

		internal List<PdfPage> Items { get; } = new List<PdfPage>();

		/// <summary>Adds a Letter page (612 x 792 points).</summary>
		public PdfPage Add()
		{
			PdfSharp.Pdf.PdfPage page = _document.AddPage();
			page.Width = PdfSharp.Drawing.XUnit.FromPoint(612);
			page.Height = PdfSharp.Drawing.XUnit.FromPoint(792);
			var added = new PdfPage(page);
			Items.Add(added);
			return added;
		}
	}

	public class PdfPage
	{
		internal PdfPage(PdfSharp.Pdf.PdfPage page) { Graphics = new PdfGraphics(page); }

		public PdfGraphics Graphics { get; }
	}
}
