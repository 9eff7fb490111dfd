/*
 * Abstract base carrying sender, subject, body and SMS text; ResetPasswordRequest derives from it.
 */
namespace Common.EQ
{
    public abstract class MessageBodyRequest
    {
        public string Sender { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public string SMSMessage { get; set; }
    }
}
