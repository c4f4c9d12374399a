// Stand-in for the maker's e-mail library (namespace LanleVel.Controls.EmailManager.Models): the
// outcome of handing files to the mail program, numbered as Simple MAPI's result codes (other codes
// pass through as their number).
namespace LanleVel.Controls.EmailManager.Models
{
    public enum EmailResult
    {
        Success = 0,
        UserAbort = 1,
        Failure = 2,
        AttachmentNotFound = 11
    }
}
