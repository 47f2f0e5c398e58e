/*
 * A message carrying a download's completion percentage.
 */
namespace FormsBackgrounding.Messages
{
	public class DownloadProgressMessage
	{
		public double Percentage { get; set; }
	}
}
