/*
 * Tests service helpers against local servers and files: mail through MailMessageZaltafen to a
 * netDumbster SMTP server on a free port, the URL parameter reader, the internet check pointed by
 * CONNECTION_CHECK_URL at a port first without and then with a file server, and CheckerVerso
 * against the Version.xml in the local application data folder.
 */
using System;
using System.IO;
using System.Linq;
using IXVITOR.Common;
using IXVITOR.Installer.Common.Models.Checkers.External;
using netDumbster.smtp;
using Obrobex.Verso.Installer;
using Xunit;
using Zaltafen.Common;

namespace Core.Tests
{
    public class ServiceTests
    {
        [Fact]
        public void MailIsSentToTheConfiguredHost()
        {
            int port = LocalPorts.FreePort();
            using (var server = SimpleSmtpServer.Start(port))
            {
                var mail = new MailMessageZaltafen { SMTP = "127.0.0.1", port = port, Usr = "sender@local" };
                mail.MailMessage.From = new System.Net.Mail.MailAddress("sender@local");
                mail.MailMessage.To.Add("support@local");
                mail.MailMessage.Subject = "Support";
                mail.MailMessage.Body = "Message...";
                mail.Send();
                // One received message shows that Send went to the host and port set on the mail
                // object.
                Assert.Equal(1, server.ReceivedEmailCount);
                Assert.Equal("Support", server.ReceivedEmail.Single().Subject);
            }
        }

        [Fact]
        public void UrlParameterIsReadFromAFullUrl()
        {
            // The value is cut at the next ampersand, so size=2 does not reach it.
            Assert.Equal("Unit.rfa", UtilitiesZaltafen.GetUrlParameter("http://127.0.0.1/get?filename=Unit.rfa&size=2", "filename"));
        }

        [Fact]
        public void ConnectionCheckAsksTheConfiguredAddress()
        {
            int port = LocalPorts.FreePort();
            try
            {
                Environment.SetEnvironmentVariable("CONNECTION_CHECK_URL", "http://127.0.0.1:" + port + "/generate_204");
                // Nothing listens on the free port yet, so the check must report no connection.
                Assert.False(UtilitiesIXVITOR.CheckForInternetConnection());
                // A file server now listens on that port, and the same address must count as a
                // connection.
                using (new LocalServer.FileServer(Path.GetTempPath(), port).Start())
                    Assert.True(UtilitiesIXVITOR.CheckForInternetConnection());
            }
            finally { Environment.SetEnvironmentVariable("CONNECTION_CHECK_URL", null); }
        }

        [Fact]
        public void VersoCheckerOffersADownloadUntilVersoIsInstalled()
        {
            string versionFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Verso", "Revit", "Version.xml");
            // Removed first so the checker sees no Verso; the file is then written with just an
            // empty Version element, which must be enough to count as installed.
            if (File.Exists(versionFile)) File.Delete(versionFile);
            Assert.Equal(ExternalCheckAction.DownloadAndInstall, new CheckerVerso().Check().Action);
            Assert.StartsWith("https://", new CheckerVerso().Check().ActionURL);
            File.WriteAllText(versionFile, "<Version />");
            Assert.Equal(ExternalCheckAction.Installed, new CheckerVerso().Check().Action);
            File.Delete(versionFile);
        }
    }
}
