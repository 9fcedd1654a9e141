/*
 * Collects a support or quote e-mail, checks the required fields, allows up to five attachments
 * totalling at most 10 MB, and sends it with the SMTP settings from the local configuration. On
 * load it either prefills subject, body and attachments from a message handed over through
 * MainWindow.hubMailData, or falls back to the configured default subject and body. Attachment
 * paths are kept in _attachFiles and their names are shown in tbAttachmentFiles, whose original
 * text is saved so each reset can restore it. Sending builds a new MailMessageZaltafen, puts the
 * entered sender details in a header above the body, and closes the window before confirming.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net.Mail;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Autodesk.Revit.UI;
using DevExpress.Xpf.Editors;
using Forms = System.Windows.Forms;
using Obrobex.Model.Config;
using Obrobex.Model.Config.Models.Config;
using Obrobex.Model.Config.Models.Translations;
using Zaltafen.Common;

namespace Obrobex.Revit.Addin.HUB
{
  /// <summary>
  /// Interaction logic for HUBSupport.xaml
  /// </summary>
  public partial class HUBSupport : Page, INotifyPropertyChanged
  {
    private HubSupportTranslation _translation;
    private List<string> _attachFiles;
    private Config _config;
    /// <summary>
    /// Captured in Page_Loaded before any attachments are added; restored whenever the attachment
    /// list is cleared.
    /// </summary>
    private string _initialAttachmentFilesText;
    private MainWindow mw;
    private MailMessageZaltafen _mailMessage;

    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged(string name)
    {
      PropertyChangedEventHandler propertyChanged = PropertyChanged;
      if (propertyChanged == null)
        return;
      propertyChanged(this, new PropertyChangedEventArgs(name));
    }

    public HubSupportTranslation Translation
    {
      get => _translation;
      set
      {
        _translation = value;
        OnPropertyChanged("Translation");
      }
    }

    public HUBSupport()
    {
      InitializeComponent();
      Translation = new HubSupportTranslation();
      DataContext = this;
      // Removing before adding keeps the handler attached at most once.
      richEdit.GotFocus -= richEdit_GotFocus;
      richEdit.GotFocus += richEdit_GotFocus;
    }

    private void btSendMail_Click(object sender, RoutedEventArgs e)
    {
      // Starts as null; concatenating onto null yields just the appended text, so the list builds
      // up one missing field per line.
      string missingFields = null;
      if (string.IsNullOrEmpty(emailSender.Text))
        missingFields = missingFields + "Name " + Environment.NewLine;
      if (string.IsNullOrEmpty(emailAddressToEdit.Text))
        missingFields = missingFields + "E-mail " + Environment.NewLine;
      if (string.IsNullOrEmpty(emailSubject.Text))
        missingFields = missingFields + "Subject" + Environment.NewLine;
      if (string.IsNullOrEmpty(richEdit.Text))
        missingFields = missingFields + "E-mail body" + Environment.NewLine;
      if (!string.IsNullOrEmpty(missingFields))
      {
        // The lead-in is translated, while the field names listed under it are fixed English
        // words.
        missingFields = Translation.ErrorFillFields + Environment.NewLine + Environment.NewLine + missingFields;
        TaskDialog.Show(Translation.NotificationTitle, missingFields);
      }
      else
      {
        // A fresh message is built even when one was handed over; handed-over attachments reach it
        // through _attachFiles, filled in Page_Loaded.
        _mailMessage = new MailMessageZaltafen();
        _mailMessage.SMTP = _config.Mail.SMTP;
        _mailMessage.port = _config.Mail.port;
        _mailMessage.Usr = _config.Mail.Usr;
        _config.Mail.SetAddresses(ref _mailMessage.MailMessage);
        _mailMessage.MailMessage.Subject = "Mail received from Revit add-in";
        // The sender's name and address go into the body because the message addresses come from
        // the configuration through SetAddresses.
        string header = "Mail received from Revit add-in" + Environment.NewLine + Environment.NewLine + "Sender: " + emailSender.Text + Environment.NewLine + "Sender e-mail: " + emailAddressToEdit.Text + Environment.NewLine + "Subject: " + emailSubject.Text + Environment.NewLine + Environment.NewLine;
        _mailMessage.MailMessage.Body = header + richEdit.Text;
        if (_attachFiles != null && _attachFiles.Count > 0)
        {
          foreach (string attachFile in _attachFiles)
          {
            // Each file is read fully into memory and attached under its bare file name.
            MemoryStream memoryStream = new MemoryStream(File.ReadAllBytes(attachFile));
            string fileName = Path.GetFileName(attachFile);
            _mailMessage.MailMessage.Attachments.Add(new Attachment(memoryStream, fileName));
          }
        }
        _mailMessage.Send();
        // The window closes before the confirmation dialog appears.
        mw.Close();
        TaskDialog.Show(Translation.NotificationTitle, Translation.NotificationMessageSent);
      }
    }

    private void Page_Loaded(object sender, RoutedEventArgs e)
    {
      // Must be read before AddFiles below overwrites the text box.
      _initialAttachmentFilesText = tbAttachmentFiles.Text;
      mw = Window.GetWindow(this) as MainWindow;
      _config = LocalApplicationDataKV.ObrobexConfig;
      if (mw.hubMailData != null)
      {
        _mailMessage = mw.hubMailData;
        emailSubject.Text = _mailMessage.MailMessage.Subject;
        richEdit.Text = _mailMessage.MailMessage.Body;
        // AddFiles adds to _attachFiles, so the list has to exist first.
        _attachFiles = new List<string>();
        AddFiles(_mailMessage.AttachedFiles);
      }
      else
      {
        emailSubject.Text = _config.Mail.Subject;
        richEdit.Text = _config.Mail.Body;
      }
    }

    private void btAttachFiles_Click(object sender, RoutedEventArgs e)
    {
      if (_attachFiles == null)
        _attachFiles = new List<string>();
      Forms.OpenFileDialog openFileDialog = new Forms.OpenFileDialog();
      openFileDialog.Multiselect = true;
      openFileDialog.Title = "Attach files";
      if (openFileDialog.ShowDialog() != Forms.DialogResult.OK)
        return;
      // A new selection replaces the earlier attachments instead of adding to them.
      tbAttachmentFiles.Text = _initialAttachmentFilesText;
      _attachFiles.Clear();
      AddFiles(openFileDialog.FileNames);
    }

    /// <summary>
    /// Adds paths not already listed and shows their names joined by ';', with the trailing
    /// separator cut off, e.g. a.pdf and b.png give "a.pdf;b.png". If the list then holds more than
    /// five files, or more than 10 MB in total, all attachments are dropped and an error is shown.
    /// </summary>
    private void AddFiles(string[] fileNames)
    {
      string addedNames = "";
      foreach (string fileName in fileNames)
      {
        if (!_attachFiles.Contains(fileName))
        {
          _attachFiles.Add(fileName);
          addedNames = addedNames + Path.GetFileName(fileName) + ";";
        }
      }
      tbAttachmentFiles.Text = addedNames.Substring(0, addedNames.Length - 1);
      if (_attachFiles.Count > 5)
      {
        _attachFiles.Clear();
        tbAttachmentFiles.Text = _initialAttachmentFilesText;
        TaskDialog.Show(Translation.NotificationTitle, Translation.ErrorFileCount);
      }
      else
      {
        long totalBytes = 0;
        foreach (string attachFile in _attachFiles)
          totalBytes += new FileInfo(attachFile).Length;
        // The limit is 10 × 1024 × 1024 = 10,485,760 bytes; a total exactly at that size is still
        // accepted.
        if (Convert.ToDouble(totalBytes) / 1024.0 / 1024.0 <= 10.0)
          return;
        _attachFiles.Clear();
        tbAttachmentFiles.Text = _initialAttachmentFilesText;
        TaskDialog.Show(Translation.NotificationTitle, Translation.ErrorFileSize);
      }
    }

    private void btRemoveFiles_Click(object sender, RoutedEventArgs e)
    {
      // The list stays null until files are attached or handed over, hence the null-conditional
      // call.
      _attachFiles?.Clear();
      tbAttachmentFiles.Text = _initialAttachmentFilesText;
    }

    private void OnNavigate(object sender, MouseButtonEventArgs e)
    {
    }

    private void ButtonPrivacyPolicy_Click(object sender, RoutedEventArgs e)
    {
      // The privacy policy file is chosen by the selected language's culture code, under
      // Docs\PrivacyPolicy next to the executing assembly.
      string relativePath = "Docs\\PrivacyPolicy\\" + LocalApplicationDataKV.Settings.LanguageSettings.SelectedLanguage.CultureCode + "\\Privacy_Policy.htm";
      string fileName = Path.Combine(LocalApplicationDataKV.ExecutingAssemblyDirectory, relativePath);
      System.Diagnostics.Process.Start(fileName);
    }

    private void richEdit_GotFocus(object sender, RoutedEventArgs e)
    {
      // Builds the translated placeholder and strips every occurrence of it from the body when the
      // editor gains focus, leaving text the user typed.
      string placeholder = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubSupportWindow", "richEdit", "Message") + "...";
      richEdit.Text = richEdit.Text.Replace(placeholder, "");
    }
  }
}
