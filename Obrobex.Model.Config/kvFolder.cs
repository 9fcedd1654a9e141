/*
 * Folder tree node: nested folders and files in lists that are null until assigned, plus name,
 * date and paths.
 */
using System.Collections.Generic;

namespace Obrobex.Model.Config
{
    public class kvFolder
    {
        public string Name;
        public List<kvFolder> Folders;
        public List<kvFile> Files;
        public string Date;
        public string FullUrl;
        public string LocalPath;
    }
}
