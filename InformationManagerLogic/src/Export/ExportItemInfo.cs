/*
 * Carries the results of one generated page back to the exporter.
 */
namespace InformationManagerLogic.Export
{
	public class ExportItemInfo
	{
		public string FileName { get; set; }
		public string Html { get; set; }
		public string Content { get; set; }
	}
}
