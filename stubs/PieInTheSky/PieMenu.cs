// A stand-in for the PieInTheSky library's PieMenu, written from its callers in this project.
using System.Windows;
using System.Windows.Controls;

namespace PieInTheSky
{
    /// <summary>
    /// A round menu, Radius wide from its centre, holding PieMenuItems laid out as a ring of equal
    /// segments (the first centred at the bottom, then clockwise) around a hole of InnerRadius;
    /// with a hole, the last item is the disc that fills it.
    /// </summary>
    public class PieMenu : ItemsControl
    {
        public static readonly DependencyProperty RadiusProperty = DependencyProperty.Register(
            "Radius", typeof(double), typeof(PieMenu),
            new FrameworkPropertyMetadata(50d, FrameworkPropertyMetadataOptions.AffectsMeasure, OnRingChanged));

        public static readonly DependencyProperty InnerRadiusProperty = DependencyProperty.Register(
            "InnerRadius", typeof(double), typeof(PieMenu),
            new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.AffectsMeasure, OnRingChanged));

        static PieMenu()
        {
            // Every item takes the whole square and draws only its own segment.
            ItemsPanelProperty.OverrideMetadata(typeof(PieMenu),
                new FrameworkPropertyMetadata(new ItemsPanelTemplate(new FrameworkElementFactory(typeof(Grid)))));
        }

        public double Radius
        {
            get { return (double)GetValue(RadiusProperty); }
            set { SetValue(RadiusProperty, value); }
        }

        public double InnerRadius
        {
            get { return (double)GetValue(InnerRadiusProperty); }
            set { SetValue(InnerRadiusProperty, value); }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new PieMenuItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is PieMenuItem;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            var size = new Size(Radius * 2, Radius * 2);
            base.MeasureOverride(size);
            return size;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            return base.ArrangeOverride(new Size(Radius * 2, Radius * 2));
        }

        private static void OnRingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var menu = (PieMenu)d;
            for (int i = 0; i < menu.Items.Count; i++)
            {
                (menu.ItemContainerGenerator.ContainerFromIndex(i) as UIElement)?.InvalidateVisual();
            }
        }
    }
}
