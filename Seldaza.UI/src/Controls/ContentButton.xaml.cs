/*
 * A WPF button that opens into a panel of items when clicked and closes when focus leaves the
 * panel or an item is clicked. Setting Text resizes the button and stores that size in DesignWidth
 * and DesignHeight, which the open and close animations use as the closed size. ShowContent fades
 * the button out and the panel in, widens both to 217 and grows the panel to hold every item plus
 * one row. Focus drives closing: ContentContainerLostFocus hides the panel when focus moves
 * outside the control's visual descendants. All animations take their length from _duration, which
 * is set only when AnimationDuration changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using Seldaza.UI.Controls.DataModels;
using Seldaza.UI.Helpers;

namespace Seldaza.UI.Controls
{
    /// <summary>
    /// Interaction logic for ContentButton.xaml
    /// </summary>
    public partial class ContentButton
    {
        #region DependencyProperties

        public static readonly DependencyProperty DesignWidthProperty = DependencyProperty.Register(
            "DesignWidth", typeof(double), typeof(ContentButton));

        public static readonly DependencyProperty DesignHeightProperty = DependencyProperty.Register(
            "DesignHeight", typeof(double), typeof(ContentButton));

        public static readonly DependencyProperty AnimationDurationProperty = DependencyProperty.Register(
            "AnimationDuration", typeof(double), typeof(ContentButton), new PropertyMetadata(AnimationDurationPropertyChanged));

        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            "Command", typeof(ICommand), typeof(ContentButton));

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(ContentButton), new PropertyMetadata(TextPropertyChanged));

        public static readonly DependencyProperty IsShadowProperty = DependencyProperty.Register(
            "IsShadow", typeof(bool), typeof(ContentButton));

        public static readonly DependencyProperty ContentBackgroundProperty = DependencyProperty.Register(
            "ContentBackground", typeof(Brush), typeof(ContentButton));

        public static readonly DependencyProperty DataCollectionProperty = DependencyProperty.Register(
            "DataCollection", typeof(ObservableCollection<ButtonItem>), typeof(ContentButton));

        #endregion

        #region Properties

        /// <summary>
        /// Flat list of every visual descendant, built on the first focus loss and never rebuilt,
        /// so elements added to the tree later are not recognised as inside the control.
        /// </summary>
        List<DependencyObject> _children;
        Duration _duration;
        /// <summary>
        /// Nullable so the margin is captured only once, on the first ShowContent; HideContent
        /// animates back to this value.
        /// </summary>
        Thickness? _margin;
        /// <summary>
        /// Zero means not yet computed; once set it keeps its value, even if the item count or
        /// DesignHeight changes.
        /// </summary>
        double _contentHeight;
        bool _isOpened;

        public double DesignWidth
        {
            get => (double)GetValue(DesignWidthProperty);
            set => SetValue(DesignWidthProperty, value);
        }

        public double DesignHeight
        {
            get => (double)GetValue(DesignHeightProperty);
            set => SetValue(DesignHeightProperty, value);
        }

        public double AnimationDuration
        {
            get => (double)GetValue(AnimationDurationProperty);
            set => SetValue(AnimationDurationProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public bool IsShadow
        {
            get => (bool)GetValue(IsShadowProperty);
            set => SetValue(IsShadowProperty, value);
        }

        public Brush ContentBackground
        {
            get => (Brush)GetValue(ContentBackgroundProperty);
            set => SetValue(ContentBackgroundProperty, value);
        }

        public ObservableCollection<ButtonItem> DataCollection
        {
            get => (ObservableCollection<ButtonItem>)GetValue(DataCollectionProperty);
            set => SetValue(DataCollectionProperty, value);
        }

        #endregion

        public ContentButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the cached fields lazily. For example, 3 items with DesignHeight 30 give (3 + 1) *
        /// 30 = 120. With no DataCollection the method returns early and _contentHeight stays 0, so
        /// the panel opens to zero height.
        /// </summary>
        void SetEmptyFields()
        {
            if (_margin == null)
            {
                _margin = Margin;
            }

            if (DataCollection == null)
            {
                return;
            }

            if (_contentHeight == 0)
            {
                _contentHeight = (DataCollection.Count + 1) * DesignHeight;
            }
        }

        void OnAnimationDurationChanged()
        {
            _duration = new Duration(TimeSpan.FromSeconds(AnimationDuration));
        }

        void OnTextChanged()
        {
            // A null Text, as from a binding whose source value is null, is measured as empty.
            string text = Text ?? string.Empty;
            Size size = TextHelper.GetTextSize(this, text);
            // Both sizes are derived from the text. For example, "Save" with a measured height of
            // 16 gives a height of 16 * 2.75 = 44 and a width of 4 * 13.5 + 30 = 84.
            double height = size.Height * 2.75;
            double width = text.Length * 13.5 + 30;
            // An active width animation overrides the local value. The current animated width is
            // copied into the local value and the animation clock is removed, so the new width on
            // the next lines takes effect.
            contentButton.Width = contentButton.Width;
            contentButton.ApplyAnimationClock(WidthProperty, null);
            contentButton.Width = width;
            DesignHeight = height;            
            DesignWidth = width;
        }

        void ShowContent()
        {
            _isOpened = true;
            SetEmptyFields();

            // The button fades from 1 to 0 while the panel fades in from its current opacity to 1.
            var opacity = new DoubleAnimation(1, 0, _duration);
            contentButton.BeginAnimation(OpacityProperty, opacity);
            opacity = new DoubleAnimation(1, _duration);
            ContentContainer.BeginAnimation(OpacityProperty, opacity);
            contentShadow.ShadowDepth = 2;

            // One animation drives both widths so the button and the panel stay the same width
            // while opening.
            var width = new DoubleAnimation(DesignWidth, 217, _duration);
            ContentContainer.BeginAnimation(WidthProperty, width);
            contentButton.BeginAnimation(WidthProperty, width);

            // The height starts 0.1 s after the width.
            var height = new DoubleAnimation(DesignHeight, _contentHeight, _duration) {
                BeginTime = TimeSpan.FromSeconds(0.1)
            };
            ContentContainer.BeginAnimation(HeightProperty, height);
            // The panel must hold focus so that losing focus later reaches
            // ContentContainerLostFocus and closes it.
            ContentContainer.Focus();
        }

        void HideContent()
        {
            _isOpened = false;
            // The width animation always starts from 217, whatever the current width is.
            var width = new DoubleAnimation(217, DesignWidth, _duration);
            ContentContainer.BeginAnimation(WidthProperty, width);
            contentButton.BeginAnimation(WidthProperty, width);
            contentShadow.ShadowDepth = 0;

            var height = new DoubleAnimation(_contentHeight, DesignHeight, _duration);
            ContentContainer.BeginAnimation(HeightProperty, height);

            var opacity = new DoubleAnimation(0, _duration);
            ContentContainer.BeginAnimation(OpacityProperty, opacity);
            // The margin is restored only if ShowContent has captured it.
            if (_margin != null)
            {
                var thickness = new ThicknessAnimation(_margin.Value, _duration);
                BeginAnimation(MarginProperty, thickness);
            }

            opacity = new DoubleAnimation(0, 1, _duration);
            contentButton.BeginAnimation(OpacityProperty, opacity);
            // Focus goes back to the button, the reverse of ShowContent.
            contentButton.Focus();
        }

        /// <summary>
        /// Depth-first pre-order walk: each child is added before its own descendants.
        /// </summary>
        static List<DependencyObject> GetChildren(DependencyObject sender)
        {
            var children = new List<DependencyObject>();
            int count = VisualTreeHelper.GetChildrenCount(sender);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(sender, i);
                if (child != null)
                {
                    children.Add(child);
                    children.AddRange(GetChildren(child));
                }
            }
            return children;
        }

        #region Event Handlers

        void ResizibleButtonClick(object sender, RoutedEventArgs e)
        {
            ShowContent();
        }

        /// <summary>
        /// Decides whether losing focus closes the panel.
        /// </summary>
        void ContentContainerLostFocus(object sender, RoutedEventArgs e)
        {
            if (_children == null)
            {
                _children = GetChildren(this);
            }
            // Only keyboard focus arguments say where focus went; any other argument type is
            // ignored.
            var args = e as KeyboardFocusChangedEventArgs;
            if (args == null)
            {
                return;
            }

            // Focus that goes nowhere, or to an element outside the control's descendants, closes
            // an open panel.
            if ((args.NewFocus == null || !_children.Contains(args.NewFocus as DependencyObject)))
            {
                if (_isOpened)
                {
                    HideContent();
                    return;
                }
            }

            // Focus moved to a descendant while the panel is open, so the panel takes focus back
            // and a later loss of focus is still seen.
            if (_isOpened)
            {
                ContentContainer.Focus();
            }
        }

        /// <summary>
        /// Clicking an item only closes the panel; this handler does not run Command.
        /// </summary>
        void ItemButtonClick(object sender, RoutedEventArgs e)
        {
            HideContent();
        }

        #endregion

        #region DependencyObjects changed

        /// <summary>
        /// Static property callbacks forward to the instance method; other object types are
        /// ignored.
        /// </summary>
        static void TextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var obj = d as ContentButton;
            obj?.OnTextChanged();
        }

        static void AnimationDurationPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var obj = d as ContentButton;
            obj?.OnAnimationDurationChanged();
        }

        #endregion
    }
}
