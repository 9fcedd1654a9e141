/*
 * A StringWriter that reports UTF-8 rather than UTF-16 as its encoding.
 */
using System.IO;
using System.Text;

namespace IXVITOR.Common.Override
{
    public class StringWriterUtf8 : StringWriter
    {
        public override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }
    }
}
