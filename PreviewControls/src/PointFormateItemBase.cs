/*
 * Base for point items carrying three settable sizes; its constructor passes the point to the
 * overridable SetPoint, letting each subclass keep what it needs.
 */
using System.Windows;

namespace PreviewControls
{
    public abstract class PointFormateItemBase
    {
        /// <summary>
        /// Sizes start as Size.Empty, with negative-infinite width and height, distinguishing unset
        /// from zero.
        /// </summary>
        private Size m_imageVisualSize = Size.Empty;
        private Size m_maskThumbSize = Size.Empty;
        private Size m_maskWindowSize = Size.Empty;

        protected PointFormateItemBase(Point point)
        {
            this.SetPoint(point);
        }
        public Size ImageVisualSize
        {
            get
            {
                return this.m_imageVisualSize;
            }
            set
            {
                this.m_imageVisualSize = value;
            }
        }
        public Size MaskThumbSize
        {
            get
            {
                return this.m_maskThumbSize;
            }
            set
            {
                this.m_maskThumbSize = value;
            }
        }
        public Size MaskWindowSize
        {
            get
            {
                return this.m_maskWindowSize;
            }
            set
            {
                this.m_maskWindowSize = value;
            }
        }

        /// <summary>
        /// Base version ignores the point, so subclasses that skip overriding keep none of it.
        /// </summary>
        protected virtual void SetPoint(Point point)
        {

        }
    }
       
}
