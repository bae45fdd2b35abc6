/*
 * Lets a user reorder an ItemsControl's items by dragging them. Setting the attached Behavior
 * property hooks mouse and drop handlers that share the pressed and dragged items through captured
 * variables. A press records the item under the pointer, and the next move with the button held
 * starts DoDragDrop. A drop onto another item of the same control moves the dragged item in the
 * bound IList and raises DropInitiated on the attached behavior.
 */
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

        private static void OnBehaviorChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            var list = (ItemsControl)element;
            object pressed = null, dragged = null;
            list.AllowDrop = true;
            list.PreviewMouseLeftButtonDown += (s, a) => pressed = ItemAt(list, a.OriginalSource);
            list.PreviewMouseMove += (s, a) =>
            {
                if (a.LeftButton != MouseButtonState.Pressed || pressed == null)
                    return;
                (dragged, pressed) = (pressed, null);
                // DoDragDrop returns only after the drop, so the Drop handler still sees dragged
                // set; a drag coming from elsewhere finds dragged null and is ignored.
                DragDrop.DoDragDrop(list, dragged, DragDropEffects.Move);
                dragged = null;
            };
            list.Drop += (s, a) =>
            {
                var target = ItemAt(list, a.OriginalSource);
                if (list.ItemsSource is not IList items || dragged == null || target == null || target == dragged)
                    return;
                // The index is taken before removal. In [A, B, C], A dropped on C goes to index 2,
                // giving [B, C, A]; C dropped on A gives [C, A, B].
                var index = items.IndexOf(target);
                items.Remove(dragged);
                items.Insert(index, dragged);
                ((ItemsControlDragDropBehavior)e.NewValue).DropInitiated?.Invoke(e.NewValue, EventArgs.Empty);
            };
        }

        /// <summary>
        /// ContainerFromElement walks up from the element under the pointer to its item container;
        /// outside any item the result is null.
        /// </summary>
        private static object ItemAt(ItemsControl list, object source) =>
            source is DependencyObject element && ItemsControl.ContainerFromElement(list, element) is { } container
                ? list.ItemContainerGenerator.ItemFromContainer(container)
                : null;
    }
}
