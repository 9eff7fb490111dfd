/*
 * Adds a username to the inherited sender, subject, body and SMS text.
 */
namespace Common.EQ
{
    public class ResetPasswordRequest : MessageBodyRequest
    {
        public string Username { get; set; }
    }
}
