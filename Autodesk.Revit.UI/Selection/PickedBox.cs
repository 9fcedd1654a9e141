/*
 * Plain holder for two XYZ corner points with public get and set; both corners start at the
 * origin.
 */
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Selection
{
    /// <summary>
    /// A box picked by the user, given by its minimum and maximum points.
    /// </summary>
    public class PickedBox
    {
        private XYZ m_min;
        private XYZ m_max;

        internal PickedBox()
        {
            m_min = new XYZ(0d, 0d, 0d);
            m_max = new XYZ(0d, 0d, 0d);
        }

        public XYZ Min
        {
            get
            {
                return m_min;
            }
            set
            {
                // Setters store the value as given, and nothing compares Min with Max.
                m_min = value;
            }
        }

        public XYZ Max
        {
            get
            {
                return m_max;
            }
            set
            {
                m_max = value;
            }
        }
    }
}
