/*
 * A 16-pixel red dot that stays hidden until IsActive is set, then pulses in opacity.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace libthemes.Controls.Loaders
{
    /// <summary>IsActive shows a pulsing mark.</summary>
    public class LoadingIndicator : Border
    {
        public LoadingIndicator()
        {
            Width = Height = 16;
            CornerRadius = new CornerRadius(8);
            Background = Brushes.Red;
            Visibility = Visibility.Collapsed;
        }

        public bool IsActive
        {
            get => Visibility == Visibility.Visible;
            set
            {
                Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                // Passing null removes the running animation, so opacity returns to its set value;
                // setting IsActive to true again starts a fresh pulse.
                BeginAnimation(OpacityProperty, value
                    ? new DoubleAnimation(1, 0.2, TimeSpan.FromSeconds(0.8)) { AutoReverse = true, RepeatBehavior = RepeatBehavior.Forever }
                    : null);
            }
        }
    }
}
