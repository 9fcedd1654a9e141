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
    /// To may list several recipients separated by ';', e.g. "a@x;b@y" adds two. Each part goes to
    /// MailAddressCollection.Add, which throws on an empty part such as one left by a trailing ';'.
    /// </summary>
    public void SetAddreses(ref MailMessage mailMessage)
    {
      mailMessage.From = new MailAddress(this.From);
      foreach (string address in this.To.Split(';'))
        mailMessage.To.Add(address);
    }
  }
}
