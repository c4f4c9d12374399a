// Stand-in for the maker's e-mail library (namespace LanleVel.Controls.EmailManager.Models): the
// outcome of EmailHelper.Send.
namespace LanleVel.Controls.EmailManager.Models
{
    public enum EmailResult
    {
        Success,
        AttachmentNotFound
    }
}
