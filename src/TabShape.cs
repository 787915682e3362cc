/*
 * A WPF Decorator that draws a tab outline made of optional left and right side geometries joined
 * by a rectangular middle, and lays out its single child inside the middle. The bounds of the side
 * geometries decide how much width is reserved on each side, and the left side alone decides the
 * height, which is 24 when it is absent. Measuring reserves the sides' extent and gives the child
 * the rest. Arranging centres the child vertically. Rendering fills and strokes the middle and
 * both sides with the same Background brush and Border pen, snapped to guidelines.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TabsStudioShaper
{
    public class TabShape : Decorator
    {
        public Geometry LeftSide
        {
            get
            {
                return (Geometry)GetValue(LeftSideProperty);
            }
            set
            {
                SetValue(LeftSideProperty, value);
            }
        }

        public Geometry RightSide
        {
            get
            {
                return (Geometry)GetValue(RightSideProperty);
            }
            set
            {
                SetValue(RightSideProperty, value);
            }
        }

        public Brush Background
        {
            get
            {
                return (Brush)GetValue(BackgroundProperty);
            }
            set
            {
                SetValue(BackgroundProperty, value);
            }
        }

        public Pen Border
        {
            get
            {
                return (Pen)GetValue(BorderProperty);
            }
            set
            {
                SetValue(BorderProperty, value);
            }
        }

        /// <summary>
        /// Width and height are both derived from the side geometries, so changing them remeasures.
        /// </summary>
        public static readonly DependencyProperty LeftSideProperty =
            DependencyProperty.Register("LeftSide", typeof(Geometry), typeof(TabShape), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsMeasure));

        public static readonly DependencyProperty RightSideProperty =
            DependencyProperty.Register("RightSide", typeof(Geometry), typeof(TabShape), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsMeasure));

        public static readonly DependencyProperty BackgroundProperty =
            DependencyProperty.Register("Background", typeof(Brush), typeof(TabShape), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// The default pen is dark gray and 1.0 thick; setting Border to null draws fills with no
        /// stroke.
        /// </summary>
        public static readonly DependencyProperty BorderProperty =
            DependencyProperty.Register("Border", typeof(Pen), typeof(TabShape), new FrameworkPropertyMetadata(new Pen(Brushes.DarkGray, 1.0), FrameworkPropertyMetadataOptions.AffectsRender));

        protected override Size MeasureOverride(Size sizeAvailable)
        {
            double childWidth = 0;
            Rect leftBounds = GetLeftSideBounds();
            Rect rightBounds = GetRightSideBounds();
            // Reserved width spans from the left side's Left to the right side's Right. For
            // example, a left geometry at -8..0 and a right one at 0..8 give 16.
            double width = rightBounds.Right - leftBounds.Left;

            if (Child != null)
            {
                // Clamped so the child is never measured with negative width when the sides alone
                // exceed the space.
                double widthConstraint = Math.Max(sizeAvailable.Width - width, 0);
                Child.Measure(new Size(widthConstraint, sizeAvailable.Height));
                childWidth = Child.DesiredSize.Width;
            }

            // The child's desired height is ignored; the decorator always asks for the side
            // height.
            return new Size(childWidth + width, GetHeight());
        }

        protected override Size ArrangeOverride(Size sizeArrange)
        {
            if (Child != null)
            {
                // Shifts the child past the left side; with a left geometry at -8..0, x is 8.
                double x = -GetLeftSideBounds().Left;
                // Centres the child vertically; the offset goes negative when the child is taller
                // than the tab.
                double y = (sizeArrange.Height - Child.DesiredSize.Height) / 2;
                // With width 100 and sides at -8..0 and 0..8 this is 100 - 8 - 8 = 84, clamped at
                // 0.
                double width = Math.Max(sizeArrange.Width + GetLeftSideBounds().Left - GetRightSideBounds().Right, 0);
                double height = Child.DesiredSize.Height;

                Child.Arrange(new Rect(x, y, width, height));
            }

            return sizeArrange;
        }

        protected override void OnRender(DrawingContext dc)
        {
            double correction = 0;
            
            // Ensure all guidelines are positioned correctly
            if (Border != null)
            {
                // Half the pen thickness puts the outer guidelines on the centre of the stroke.
                correction = Border.Thickness / 2;
            }

            GuidelineSet gls = new GuidelineSet();
            gls.GuidelinesX.Add(0 + correction);
            // Inner guidelines sit on the seams between the middle section and each side.
            gls.GuidelinesX.Add(GetLeftSideBounds().Width);
            gls.GuidelinesX.Add(RenderSize.Width - GetRightSideBounds().Width);
            gls.GuidelinesX.Add(RenderSize.Width + correction);
            gls.GuidelinesY.Add(0 + correction);
            gls.GuidelinesY.Add(GetHeight());
            dc.PushGuidelineSet(gls);

            double width = RenderSize.Width - GetLeftSideBounds().Width - GetRightSideBounds().Width;

            PathGeometry pg = new PathGeometry();
            PathFigure pf = new PathFigure();
            pf.StartPoint = new Point(0, 0);
            // The figure is not closed and only this top edge is stroked, so the middle is filled
            // as a rectangle but outlined only along its top.
            pf.Segments.Add(new LineSegment(new Point(width, 0), true));
            pf.Segments.Add(new LineSegment(new Point(width, GetHeight()), false));
            pf.Segments.Add(new LineSegment(new Point(0, GetHeight()), false));
            pg.Figures.Add(pf);

            // The middle section starts where the left side ends.
            TranslateTransform tt = new TranslateTransform(GetLeftSideBounds().Width, 0);
            dc.PushTransform(tt);
            dc.DrawGeometry(Background, Border, pg);
            dc.Pop();

            if (LeftSide != null)
            {
                // Moves the left geometry so its Left edge lands at x=0.
                TranslateTransform leftTranslation = new TranslateTransform(-GetLeftSideBounds().Left, 0);
                dc.PushTransform(leftTranslation);
                dc.DrawGeometry(Background, Border, LeftSide);
                dc.Pop();
            }

            if (RightSide != null)
            {
                // Moves the right geometry so its Left edge lands at Width minus its width; with
                // width 100 and a right side at 0..8, that is 92.
                TranslateTransform rightTranslation = new TranslateTransform(RenderSize.Width - GetRightSideBounds().Width - GetRightSideBounds().Left, 0);
                dc.PushTransform(rightTranslation);
                dc.DrawGeometry(Background, Border, RightSide);
                dc.Pop();
            }

            // Pops the guideline set pushed above; each transform push has already been popped, so
            // this keeps the pushes and pops balanced.
            dc.Pop();
        }

        private Rect GetLeftSideBounds()
        {
            if (LeftSide == null)
            {
                // A missing side counts as zero width but keeps the default height, so GetHeight
                // still returns 24.
                return new Rect(0, 0, 0, defaultHeight);
            }

            return LeftSide.Bounds;
        }

        private Rect GetRightSideBounds()
        {
            if (RightSide == null)
            {
                return new Rect(0, 0, 0, defaultHeight);
            }

            return RightSide.Bounds;
        }

        private double GetHeight()
        {
            // Only the left side's height is used; a taller right geometry does not change the tab
            // height.
            return GetLeftSideBounds().Height;
        }

        private static readonly double defaultHeight = 24; 
    }
}
