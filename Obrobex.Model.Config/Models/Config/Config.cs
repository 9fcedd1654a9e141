/*
 * SetDefaults builds a Config whose mail host and port come from environment variables with
 * fallbacks, while the other mail fields are set in code.
 */
using IXVITOR.Settings;

namespace Obrobex.Model.Config.Models.Config
{

  public class Config
  {
    public EMail Mail;

    public static Config SetDefaults()
    {
      Config config = new Config();
      config.Mail = new EMail();
      config.Mail.SMTP = System.Environment.GetEnvironmentVariable("MAIL_SMTP_HOST") ?? "mx.mailhost.example";
      // MAIL_SMTP_PORT "2525" gives 2525; unset or "abc" makes TryParse fail, so the port becomes
      // 587.
      config.Mail.port = int.TryParse(System.Environment.GetEnvironmentVariable("MAIL_SMTP_PORT"), out int port) ? port : 587;
      config.Mail.Usr = "sender@mailhost.example";
      config.Mail.From = "sender@mailhost.example";
      config.Mail.To = "support@vendor.example";
      config.Mail.Subject = " ";
      // The translated Message item gets "..." appended; a null result still yields "...".
      config.Mail.Body = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubSupportWindow", "richEdit", "Message") + "...";
      return config;
    }
  }
}
