using System.Net.Mail;

namespace Obrobex.Model.Config.Models.Config
{
  public class EMail
  {
    public string Body;
    public string Subject;
    public string From;
    public string Psw;
    public string Usr;
    public string SMTP;
    public int port;
    public string To;

    /// <summary>
    /// To may list several recipients separated by ';', e.g. "a@x;b@y" adds two. Empty parts, such as
    /// one left by a trailing ';', are skipped.
    /// </summary>
    public void SetAddresses(ref MailMessage mailMessage)
    {
      mailMessage.From = new MailAddress(this.From);
      foreach (string address in this.To.Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries))
        mailMessage.To.Add(address);
    }
  }
}
