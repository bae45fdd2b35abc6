using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace libthemes.Interactivity
{
    /// <summary>Set on an ItemsControl through the Behavior attached property: drag a row to reorder the bound list.</summary>
    public class ItemsControlDragDropBehavior
    {
        public static readonly DependencyProperty BehaviorProperty = DependencyProperty.RegisterAttached("Behavior",
            typeof(ItemsControlDragDropBehavior), typeof(ItemsControlDragDropBehavior), new PropertyMetadata(OnBehaviorChanged));

        public static ItemsControlDragDropBehavior GetBehavior(DependencyObject element) => (ItemsControlDragDropBehavior)element.GetValue(BehaviorProperty);

        public static void SetBehavior(DependencyObject element, ItemsControlDragDropBehavior value) => element.SetValue(BehaviorProperty, value);

        public event EventHandler<EventArgs> DropInitiated;

        private object _pressed, _dragged;

        private static void OnBehaviorChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            var list = (ItemsControl)element;
            var behavior = (ItemsControlDragDropBehavior)e.NewValue;
            list.AllowDrop = true;
            list.PreviewMouseLeftButtonDown += (s, a) => behavior._pressed = ItemAt(list, a.OriginalSource);
            list.PreviewMouseMove += (s, a) =>
            {
                if (a.LeftButton != MouseButtonState.Pressed || behavior._pressed == null)
                    return;
                behavior._dragged = behavior._pressed;
                behavior._pressed = null;
                DragDrop.DoDragDrop(list, behavior._dragged, DragDropEffects.Move);
                behavior._dragged = null;
            };
            list.Drop += (s, a) =>
            {
                var target = ItemAt(list, a.OriginalSource);
                if (list.ItemsSource is not IList items || behavior._dragged == null || target == null || target == behavior._dragged)
                    return;
                var index = items.IndexOf(target);
                items.Remove(behavior._dragged);
                items.Insert(index, behavior._dragged);
                behavior.DropInitiated?.Invoke(behavior, EventArgs.Empty);
            };
        }

        private static object ItemAt(ItemsControl list, object source) =>
            source is DependencyObject element && ItemsControl.ContainerFromElement(list, element) is DependencyObject container
                ? list.ItemContainerGenerator.ItemFromContainer(container)
                : null;
    }
}
