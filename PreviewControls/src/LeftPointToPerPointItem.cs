/*
 * Holds a point's X and Y as read-only left and top offsets.
 */
using System.Windows;

namespace PreviewControls
{
    internal class LeftPointToPerPointItem : PointFormateItemBase
    {
        private double m_left;
        private double m_top;

        public LeftPointToPerPointItem(Point point) :base(point)
        {
        }

        /// <summary>
        /// Runs from the base constructor, before this class's constructor body, so both fields are
        /// set once at creation and never change afterwards.
        /// </summary>
        protected override void SetPoint(Point point)
        {
            this.m_top = point.Y;
            this.m_left = point.X;
        }

        public double PointLeft
        {
            get
            {
                return this.m_left;
            }
        }

        public double PointTop
        {
            get
            {
                return this.m_top;
            }
        }
    }
}
