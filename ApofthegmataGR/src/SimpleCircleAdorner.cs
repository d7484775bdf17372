/*
 * The preview rectangle is the adorner's only visual child, painted with a VisualBrush of the
 * element. Setting either offset asks the enclosing AdornerLayer to update. The layer then calls
 * GetDesiredTransform again, which adds the offset translation after the layer's own transform.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ApofthegmataGR
{
    /// <summary>
    /// A half-transparent copy of the adorned element, drawn in the adorner layer and moved by
    /// LeftOffset and TopOffset while the element is dragged.
    /// </summary>
    public class SimpleCircleAdorner : Adorner
    {
        private readonly Rectangle _preview;
        private double _leftOffset;
        private double _topOffset;

        public SimpleCircleAdorner(UIElement adornedElement) : base(adornedElement)
        {
            // The size comes from RenderSize at construction, so the element should already have
            // been laid out. The brush keeps drawing the element as it currently looks.
            _preview = new Rectangle
            {
                Width = adornedElement.RenderSize.Width,
                Height = adornedElement.RenderSize.Height,
                Fill = new VisualBrush(adornedElement) { Opacity = 0.5 },
                IsHitTestVisible = false
            };
            // This call, together with VisualChildrenCount and GetVisualChild, makes the rectangle
            // a child that gets measured, arranged and rendered.
            AddVisualChild(_preview);
        }

        public double LeftOffset
        {
            get => _leftOffset;
            set { _leftOffset = value; UpdatePosition(); }
        }

        public double TopOffset
        {
            get => _topOffset;
            set { _topOffset = value; UpdatePosition(); }
        }

        /// <summary>
        /// Until the adorner has been added to a layer, Parent is null. The offsets are then only
        /// stored, and they take effect at the next transform query.
        /// </summary>
        private void UpdatePosition()
        {
            (Parent as AdornerLayer)?.Update(AdornedElement);
        }

        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index) => _preview;

        protected override Size MeasureOverride(Size constraint)
        {
            _preview.Measure(constraint);
            return _preview.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // The preview sits at the origin; the dragging movement comes from the transform, not
            // from the arrangement.
            _preview.Arrange(new Rect(_preview.DesiredSize));
            return finalSize;
        }

        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {
            var result = new GeneralTransformGroup();
            result.Children.Add(base.GetDesiredTransform(transform));
            // With LeftOffset 30 and TopOffset -10, the preview is drawn 30 units right of the
            // element and 10 units above it.
            result.Children.Add(new TranslateTransform(_leftOffset, _topOffset));
            return result;
        }
    }
}
