/*
 * Bundles a System.Net.Mail message with SMTP host, port and login; callers fill MailMessage and
 * the settings, then call Send.
 */
using System.Net.Mail;

namespace Zaltafen.Common
{
    public class MailMessageZaltafen
    {
        public MailMessage MailMessage;
        public string Usr { get; set; }
        public string Psw = "YOUR_SMTP_PASSWORD";
        public int port { get; set; }
        public string SMTP { get; set; }
        public string[] AttachedFiles { get; set; }
        public MailMessageZaltafen()
        {
            MailMessage = new MailMessage();
        }

        public void Send()
        {
            // A new client is built and disposed on each call, using the SMTP and port values set
            // at that moment.
            using (SmtpClient client = new SmtpClient(SMTP, port))
            {
                client.Credentials = new System.Net.NetworkCredential(Usr, Psw);
                client.Send(MailMessage);
            }
        }
    }
}
