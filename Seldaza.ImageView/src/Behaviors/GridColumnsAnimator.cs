/*
 * Runs a two-step width animation on column 2 of a Grid, then freezes the result as star sizes so
 * the columns keep their proportions when the Grid resizes. Animate builds one Storyboard with two
 * GridLengthAnimations in sequence on the column's Width. When the Storyboard completes,
 * RemoveAnimation turns the animated pixel widths of columns 0 and 2 into proportional star
 * widths. GridLengthAnimation interpolates linearly between From and To and uses To's unit.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Seldaza.ImageView.Behaviors
{
    internal class GridColumnsAnimator
    {
        private readonly Grid _owner;

        public GridColumnsAnimator(Grid owner)
        {
            _owner = owner;
        }

        public void Animate(double leftRelativePosition, double rightRelativePosition, TimeSpan moveLeftDuration, TimeSpan moveRightDuration)
        {
            var ownerActualWidth = _owner.ActualWidth;

            var animationStoryboard = new Storyboard();
            // The Grid needs at least three column definitions, because indices 0, 1 and 2 are
            // used here and in RemoveAnimation.
            var columnToAnimate = _owner.ColumnDefinitions[2];

            // Pixel widths: with a Grid 1000 px wide and leftRelativePosition 0.2, the column
            // grows from 0 to 800 px.
            var moveLeftAnimation = new GridLengthAnimation
            {
                From = new GridLength(0),
                To = new GridLength((1 - leftRelativePosition) * ownerActualWidth),
                Duration = new Duration(moveLeftDuration)
            };

            Storyboard.SetTarget(moveLeftAnimation, columnToAnimate);
            Storyboard.SetTargetProperty(moveLeftAnimation, new PropertyPath(ColumnDefinition.WidthProperty));

            var moveRightAnimation = new GridLengthAnimation
            {
                From = new GridLength((1 - leftRelativePosition) * ownerActualWidth),
                To = new GridLength((1 - rightRelativePosition) * ownerActualWidth),
                Duration = new Duration(moveRightDuration),
                BeginTime = moveLeftDuration
            };

            Storyboard.SetTarget(moveRightAnimation, columnToAnimate);
            Storyboard.SetTargetProperty(moveRightAnimation, new PropertyPath(ColumnDefinition.WidthProperty));

            animationStoryboard.Children.Add(moveLeftAnimation);
            animationStoryboard.Children.Add(moveRightAnimation);
            // Conversion to star sizes waits for completion; before that, the animation clock
            // controls Width.
            animationStoryboard.Completed += (s, e) =>
            {
                RemoveAnimation();
            };
            animationStoryboard.Begin();
        }

        private void RemoveAnimation()
        {
            // Reading Width returns the animated value, and writing it back stores that value
            // locally so it stays once the clock is removed on the next line.
            _owner.ColumnDefinitions[2].Width = _owner.ColumnDefinitions[2].Width;
            _owner.ColumnDefinitions[2].ApplyAnimationClock(ColumnDefinition.WidthProperty, null);
            var rightColumnWidth = _owner.ColumnDefinitions[2].ActualWidth;
            // Column 0 gets whatever column 1 and column 2 leave; in a 1000 px Grid with a 5 px
            // column 1 and a 700 px column 2, it gets 295, and the columns become 295* and 700*.
            var leftColumnWidth = _owner.ActualWidth - _owner.ColumnDefinitions[1].ActualWidth - rightColumnWidth;
            _owner.ColumnDefinitions[0].Width = new GridLength(leftColumnWidth, GridUnitType.Star);
            _owner.ColumnDefinitions[2].Width = new GridLength(rightColumnWidth, GridUnitType.Star);
        }
    }

    public class GridLengthAnimation : AnimationTimeline
    {
        public static readonly DependencyProperty FromProperty = DependencyProperty.Register("From", typeof(GridLength), typeof(GridLengthAnimation));

        public static readonly DependencyProperty ToProperty = DependencyProperty.Register("To", typeof(GridLength), typeof(GridLengthAnimation));

        public override Type TargetPropertyType => typeof(GridLength);

        protected override Freezable CreateInstanceCore()
        {
            return new GridLengthAnimation();
        }

        public GridLength From
        {
            get => (GridLength)GetValue(FromProperty);
            set => SetValue(FromProperty, value);
        }

        public GridLength To
        {
            get => (GridLength)GetValue(ToProperty);
            set => SetValue(ToProperty, value);
        }

        /// <summary>
        /// Called on every clock tick; CurrentProgress runs from 0 to 1 across Duration.
        /// </summary>
        public override object GetCurrentValue(object defaultOriginValue, object defaultDestinationValue, AnimationClock animationClock)
        {
            var toValue = (GridLength)GetValue(ToProperty);
            var to = toValue.Value;
            var from = ((GridLength)GetValue(FromProperty)).Value;

            // A From of exactly 1 is replaced by the destination value WPF supplies for the target
            // property.
            if (from == 1)
            {
                from = ((GridLength)defaultDestinationValue).Value;
            }

            // The result takes To's unit, so From's unit is ignored.
            var unitType = toValue.GridUnitType;

            GridLength result;
            // Both branches compute the same linear value from + progress × (to − from); at
            // progress 0.5, going from 800 to 700 gives 750.
            if (from > to)
            {
                result = new GridLength((1 - animationClock.CurrentProgress.Value) * (from - to) + to, unitType);
            }
            else
            {
                result = new GridLength(animationClock.CurrentProgress.Value * (to - from) + from, unitType);
            }

            return result;
        }
    }
}
