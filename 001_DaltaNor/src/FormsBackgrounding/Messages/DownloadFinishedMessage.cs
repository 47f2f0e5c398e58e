/*
 * An empty message type posted when a download has finished.
 */
namespace FormsBackgrounding.Messages
{
    public class DownloadFinishedMessage
    {
        public DownloadFinishedMessage ()
        {
        }
    }
}
