/*
 * Animates the third column of a Control's parent Grid whenever an attached bool switches to true.
 * The change callback either runs the animation at once, if the control is already loaded, or
 * waits for its Loaded event. Before running, it checks the IsAnimationEnabled flag. Animate reads
 * the two position fractions and two durations from attached properties on the same control. It
 * then passes them to a new GridColumnsAnimator built for the parent Grid.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Seldaza.ImageView.Behaviors
{
    public class GridColumnsAnimateBehavior : DependencyObject
    {
        /// <summary>
        /// The callback runs only when the stored value changes, so setting true while it is
        /// already true does nothing; to animate again the value must go back to false and then to
        /// true.
        /// </summary>
        public static readonly DependencyProperty DoAnimateTriggerProperty = DependencyProperty.RegisterAttached(
            "DoAnimateTrigger", typeof(bool), typeof(GridColumnsAnimateBehavior), new PropertyMetadata(false, OnDoAnimateTriggerPropertyChanged));

        public static bool GetDoAnimateTrigger(DependencyObject obj)
        {
            return (bool)obj.GetValue(DoAnimateTriggerProperty);
        }

        public static void SetDoAnimateTrigger(DependencyObject obj, bool value)
        {
            obj.SetValue(DoAnimateTriggerProperty, value);
        }

        /// <summary>
        /// Read when the animation is about to start, not when the trigger is set, so turning it
        /// off before Loaded still stops a pending animation.
        /// </summary>
        public static readonly DependencyProperty IsAnimationEnabledProperty = DependencyProperty.RegisterAttached(
            "IsAnimationEnabled", typeof(bool), typeof(GridColumnsAnimateBehavior), new PropertyMetadata(true));

        /// <summary>
        /// Fraction of the Grid's ActualWidth left for the columns before the animated one after
        /// the first move; with the default 0.2 and a 1000 px Grid, the animated column grows to
        /// 800 px.
        /// </summary>
        public static readonly DependencyProperty LeftRelativePositionProperty = DependencyProperty.RegisterAttached(
            "LeftRelativePosition", typeof(double), typeof(GridColumnsAnimateBehavior), new PropertyMetadata(0.2));

        /// <summary>
        /// Fraction used for the resting point after the second move; with the default 0.3 and a
        /// 1000 px Grid, the column settles back to 700 px.
        /// </summary>
        public static readonly DependencyProperty RightRelativePositionProperty = DependencyProperty.RegisterAttached(
            "RightRelativePosition", typeof(double), typeof(GridColumnsAnimateBehavior), new PropertyMetadata(0.3));

        /// <summary>
        /// The first move lasts this long, and the second move starts only after it ends.
        /// </summary>
        public static readonly DependencyProperty MoveLeftDurationProperty = DependencyProperty.RegisterAttached(
            "MoveLeftDuration", typeof(TimeSpan), typeof(GridColumnsAnimateBehavior), new PropertyMetadata(TimeSpan.FromMilliseconds(500)));

        public static readonly DependencyProperty MoveRightDurationProperty = DependencyProperty.RegisterAttached(
            "MoveRightDuration", typeof(TimeSpan), typeof(GridColumnsAnimateBehavior), new PropertyMetadata(TimeSpan.FromMilliseconds(100)));

        private static void OnDoAnimateTriggerPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            // A change to false is ignored; only the switch to true starts anything.
            if (!(bool)args.NewValue)
            {
                return;
            }

            // Non-Control targets are ignored, since Loaded and IsLoaded are read from Control.
            if (!(sender is Control control))
            {
                return;
            }

            // Detaching first keeps a handler from piling up when the trigger flips to true
            // several times before the control loads.
            control.Loaded -= OnSenderLoaded;

            if (control.IsLoaded)
            {
                if (GetIsAnimationEnabled(control))
                    Animate(control);

                return;
            }

            // Deferred until load, because ActualWidth and Parent are only useful once the control
            // is in the visual tree.
            control.Loaded += OnSenderLoaded;
        }

        private static void OnSenderLoaded(object sender, RoutedEventArgs e)
        {
            if (!(sender is Control control))
            {
                return;
            }

            if (GetIsAnimationEnabled(control))
                Animate(control);
        }

        public static bool GetIsAnimationEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsAnimationEnabledProperty);
        }

        public static void SetIsAnimationEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsAnimationEnabledProperty, value);
        }

        public static double GetLeftRelativePosition(DependencyObject obj)
        {
            return (double)obj.GetValue(LeftRelativePositionProperty);
        }

        public static void SetLeftRelativePosition(DependencyObject obj, double value)
        {
            obj.SetValue(LeftRelativePositionProperty, value);
        }

        public static double GetRightRelativePosition(DependencyObject obj)
        {
            return (double)obj.GetValue(RightRelativePositionProperty);
        }

        public static void SetRightRelativePosition(DependencyObject obj, double value)
        {
            obj.SetValue(RightRelativePositionProperty, value);
        }

        public static TimeSpan GetMoveLeftDuration(DependencyObject obj)
        {
            return (TimeSpan)obj.GetValue(MoveLeftDurationProperty);
        }

        public static void SetMoveLeftDuration(DependencyObject obj, TimeSpan value)
        {
            obj.SetValue(MoveLeftDurationProperty, value);
        }

        public static TimeSpan GetMoveRightDuration(DependencyObject obj)
        {
            return (TimeSpan)obj.GetValue(MoveRightDurationProperty);
        }

        public static void SetMoveRightDuration(DependencyObject obj, TimeSpan value)
        {
            obj.SetValue(MoveRightDurationProperty, value);
        }

        private static void Animate(Control control)
        {
            // Only a direct Grid parent is animated; any other parent, or none, leaves the layout
            // unchanged.
            if (!(control.Parent is Grid parent))
            {
                return;
            }

            var leftRelativePosition = GetLeftRelativePosition(control);
            var rightRelativePosition = GetRightRelativePosition(control);
            var moveLeftDuration = GetMoveLeftDuration(control);
            var moveRightDuration = GetMoveRightDuration(control);

            // A new animator is made on each run, so no state is kept between animations.
            var animator = new GridColumnsAnimator(parent);
            animator.Animate(leftRelativePosition, rightRelativePosition, moveLeftDuration, moveRightDuration);
        }
    }
}
