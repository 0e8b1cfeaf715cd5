/*
 * Builds and sends one mail message through a fluent chain. Each setter stores a value in a
 * private field and returns the same instance. Send copies the stored values onto a new
 * MailMessage and sends it synchronously through an SmtpClient. Nothing is sent until Send is
 * called, setters may be called in any order, and calling one twice keeps only the last value.
 */
using System;
using System.Net.Mail;

namespace FrameworkWebApi.Utilities.Builders
{
    public class Email : FluentBuilder<Email>
    {
        private string _to;
        private string _cc;
        private string _bcc;
        private MailAddress _from;
        private string _subject;
        private string _body;
        /// <summary>
        /// Bodies default to ISO-8859-1 (Latin-1) encoding and to HTML unless BodyEncoding or
        /// IsBodyHtml is called.
        /// </summary>
        private System.Text.Encoding _bodyEncoding = System.Text.Encoding.GetEncoding("ISO-8859-1");
        private bool _isBodyHtml = true;
        /// <summary>
        /// Nullable so Send can tell an unset option from a chosen one and leave the MailMessage
        /// default in place.
        /// </summary>
        private DeliveryNotificationOptions? _deliveryNotificationOptions;
        private MailPriority? _mailPriority;

        public Email To(params string[] addresses)
        {
            // Replaces any earlier recipients; in Send, MailAddressCollection.Add parses the
            // joined comma-separated string.
            _to = JoinAddresses(addresses);
            return this;
        }

        public Email Cc(params string[] addresses)
        {
            _cc = JoinAddresses(addresses);
            return this;
        }

        public Email Bcc(params string[] addresses)
        {
            _bcc = JoinAddresses(addresses);
            return this;
        }

        public Email From(string address, string displayName = null)
        {
            // MailAddress parses the address here, so a malformed sender throws at this call
            // rather than in Send.
            _from = new MailAddress(address, displayName);
            return this;
        }

        public Email Subject(string subject)
        {
            _subject = subject;
            return this;
        }

        public Email Body(string body)
        {
            _body = body;
            return this;
        }

        public Email BodyEncoding(System.Text.Encoding bodyEncoding)
        {
            _bodyEncoding = bodyEncoding;
            return this;
        }

        public Email IsBodyHtml(bool isBodyHtml)
        {
            _isBodyHtml = isBodyHtml;
            return this;
        }

        public Email DeliveryNotificationOptions(DeliveryNotificationOptions deliveryNotificationOptions)
        {
            _deliveryNotificationOptions = deliveryNotificationOptions;
            return this;
        }

        public Email MailPriority(MailPriority mailPriority)
        {
            _mailPriority = mailPriority;
            return this;
        }

        public void Send()
        {
            // The host is fixed here, and no port or credentials are set on the client.
            const string smtpHost = "mail.example";
            using (var smtpClient = new SmtpClient(smtpHost))
            using (var mailMessage = new MailMessage())
            {
                // Null or empty fields are skipped, leaving the MailMessage defaults; a malformed
                // address in a joined string throws when it is added.
                if (!String.IsNullOrEmpty(_to)) { mailMessage.To.Add(_to); }
                if (!String.IsNullOrEmpty(_cc)) { mailMessage.CC.Add(_cc); }
                if (!String.IsNullOrEmpty(_bcc)) { mailMessage.Bcc.Add(_bcc); }
                if (_from != null) { mailMessage.From = _from; }
                if (!String.IsNullOrEmpty(_subject)) { mailMessage.Subject = _subject; }
                if (!String.IsNullOrEmpty(_body)) { mailMessage.Body = _body; }

                mailMessage.BodyEncoding = _bodyEncoding;
                mailMessage.IsBodyHtml = _isBodyHtml;

                if (_deliveryNotificationOptions.HasValue)
                {
                    mailMessage.DeliveryNotificationOptions = _deliveryNotificationOptions.Value;
                }

                if (_mailPriority.HasValue)
                {
                    mailMessage.Priority = _mailPriority.Value;
                }

                // The client and the message are disposed when the using blocks end, whether the
                // send succeeds or throws.
                smtpClient.Send(mailMessage);
            }
        }

        private string JoinAddresses(string[] addresses)
        {
            return addresses.JoinValues(",", true);
        }
    }
}
