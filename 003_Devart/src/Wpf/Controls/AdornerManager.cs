/*
 * Shows a DataTemplate as an adorner over a FrameworkElement, driven by an attached property.
 * Setting AdornerTemplate runs OnAdornerChanged, which builds an InternalAdorner, records it in a
 * private read-only attached property on the element, closes the previous adorner and shows the
 * new one. Show waits for the element's Loaded event when the element isn't loaded yet, and Close
 * undoes either that wait or the adorner-layer entry. The adorner hosts one child, arranged to
 * fill its whole area.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Devart.Wpf.Controls
{
    internal static class AdornerManager
    {
        public static readonly DependencyProperty AdornerTemplateProperty;
        /// <summary>
        /// Only this class holds the key, so only it can write the current adorner; readers go
        /// through the key's DependencyProperty.
        /// </summary>
        private static readonly DependencyPropertyKey InternalAdornerPropertyKey;

        static AdornerManager()
        {
            // A null template makes CreateNewAdorner return null, so clearing the property removes
            // the adorner without adding another.
            AdornerTemplateProperty = DependencyProperty.RegisterAttached("AdornerTemplate", typeof(DataTemplate), typeof(AdornerManager), new FrameworkPropertyMetadata(null, OnAdornerChanged));
            InternalAdornerPropertyKey = DependencyProperty.RegisterAttachedReadOnly("InternalAdorner", typeof(InternalAdorner), typeof(AdornerManager), new FrameworkPropertyMetadata(null));
        }

        public static void SetAdornerTemplate(FrameworkElement element, DataTemplate value)
        {
            element.SetValue(AdornerTemplateProperty, value);
        }

        /// <summary>
        /// Returns null for values that are neither a template nor an element, which leaves the
        /// element with no adorner.
        /// </summary>
        private static InternalAdorner CreateNewAdorner(FrameworkElement element, object newValue)
        {
            DataTemplate dataTemplate = newValue as DataTemplate;
            if (dataTemplate != null)
            {
                return new InternalAdorner(element, dataTemplate);
            }
            UIElement dataElement = newValue as UIElement;
            if (dataElement != null)
            {
                return new InternalAdorner(element, dataElement);
            }
            return null;
        }

        private static void OnAdornerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement frameworkElement = d as FrameworkElement;
            if (frameworkElement != null)
            {
                // The old adorner is read before the slot is overwritten, then closed before the
                // new one is shown, so the two never sit in the layer together.
                InternalAdorner oldAdorner = (InternalAdorner)frameworkElement.GetValue(InternalAdornerPropertyKey.DependencyProperty);
                InternalAdorner newAdorner = CreateNewAdorner(frameworkElement, e.NewValue);
                frameworkElement.SetValue(InternalAdornerPropertyKey, newAdorner);
                if (oldAdorner != null)
                {
                    oldAdorner.Close();
                }
                if (newAdorner != null)
                {
                    newAdorner.Show();
                }
            }
        }

        private sealed class InternalAdorner : Adorner
        {
            private AdornerLayer adornerLayer;
            private readonly UIElement child;

            public InternalAdorner(FrameworkElement source, DataTemplate adorner) : base(source)
            {
                ContentPresenter contentPresenter = new ContentPresenter();
                // The adorned element becomes the content, so the template's bindings resolve
                // against it.
                contentPresenter.Content = source;
                contentPresenter.ContentTemplate = adorner;
                child = contentPresenter;
                AddLogicalChild(child);
                AddVisualChild(child);
            }

            public InternalAdorner(FrameworkElement source, UIElement adorner) : base(source)
            {
                DataContext = source;
                child = adorner;
                AddVisualChild(child);
            }

            protected override int VisualChildrenCount
            {
                get { return 1; }
            }

            private FrameworkElement Source
            {
                get { return AdornedElement as FrameworkElement; }
            }

            private void OnLoaded(object sender, RoutedEventArgs e)
            {
                // Unsubscribes itself so a deferred Show adds the adorner only once.
                Source.Loaded -= OnLoaded;
                AddToAdornerLayer();
            }

            public void Close()
            {
                // Dropping the handler stops an adorner that was still waiting for Loaded from
                // appearing after it has been replaced.
                Source.Loaded -= OnLoaded;
                if (adornerLayer != null)
                {
                    adornerLayer.Remove(this);
                    adornerLayer = null;
                }
            }

            public void Show()
            {
                // An element that isn't loaded may have no adorner layer yet, so adding is
                // deferred to its Loaded event.
                if (!Source.IsLoaded)
                {
                    Source.Loaded += OnLoaded;
                    return;
                }
                AddToAdornerLayer();
            }

            protected override Size ArrangeOverride(Size finalSize)
            {
                child.Arrange(new Rect(new Point(0, 0), finalSize));
                return finalSize;
            }

            protected override Visual GetVisualChild(int index)
            {
                if (index != 0)
                {
                    throw new ArgumentOutOfRangeException("index");
                }
                return child;
            }

            private void AddToAdornerLayer()
            {
                // GetAdornerLayer returns null when no ancestor provides a layer; the adorner then
                // stays hidden and Close has nothing to remove.
                adornerLayer = AdornerLayer.GetAdornerLayer(AdornedElement);
                if (adornerLayer != null)
                {
                    adornerLayer.Add(this);
                }
            }
        }
    }
}
