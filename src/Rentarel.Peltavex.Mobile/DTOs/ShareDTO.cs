/*
 * Share-sheet text fields as sent by the page as JSON.
 */
namespace Rentarel.Peltavex.Mobile.DTOs
{
    public class ShareDTO
    {
        public string Uri { get; set; }
        public string Subject { get; set; }
        public string Text { get; set; }
        public string Title { get; set; }
    }
}
