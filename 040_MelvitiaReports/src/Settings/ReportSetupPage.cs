/*
 * Exposes the paper size, orientation and margins of one FastReport page as read-write properties
 * that pass straight through to that page.
 */
namespace Melvitia.Reports.Settings
{
	public class ReportSetupPage : ReportSetupBase
	{
		/// <summary>
		/// Internal, so only code in this assembly can build one; the base keeps pageMain, which
		/// every property reads and writes.
		/// </summary>
		internal ReportSetupPage(FastReport.Report report, FastReport.ReportPage pageMain)
			: base(report, pageMain)
		{
			
		}
		
		/// <summary>
		/// No value is cached here, so a set takes effect on the page at once and a get shows
		/// changes made elsewhere.
		/// </summary>
		public float PaperWidth    { get { return pageMain.PaperWidth;}    set { pageMain.PaperWidth = value;} }
		public float PaperHeight   { get { return pageMain.PaperHeight;}   set { pageMain.PaperHeight = value;} }
		public bool Landscape      { get { return pageMain.Landscape;}     set { pageMain.Landscape = value;} }
		public float LeftMargin    { get { return pageMain.LeftMargin;}    set { pageMain.LeftMargin = value;} }
		public float TopMargin	   { get { return pageMain.TopMargin;}     set { pageMain.TopMargin = value;} }
		public float RightMargin   { get { return pageMain.RightMargin;}   set { pageMain.RightMargin = value;} }
		public float BottomMargin  { get { return pageMain.BottomMargin;}  set { pageMain.BottomMargin = value;} }

	}
}
