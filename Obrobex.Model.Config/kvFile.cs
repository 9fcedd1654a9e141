/*
 * File entry with name, URL, local path, dates and an optional family; all fields start unset.
 */
using System;

namespace Obrobex.Model.Config
{
    public class kvFile
    {
        public string Date;
        public string FullUrl;
        public DateTime LastModified;
        public string LocalPath;
        public string Name;
        public kvFamily Family;
    }
}
