// Stand-in for Xceed.Wpf.Toolkit's ColorPicker (NuGet's Extended.Wpf.Toolkit is not served where
// this project is built). Only what SolreRa uses: SelectedColor as Color? and the routed event
// SelectedColorChanged. The user picks a colour from a drop-down list of the named WPF colours;
// a colour set from code that has no name is added to the list as #AARRGGBB.
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Xceed.Wpf.Toolkit
{
    public class ColorPicker : ComboBox
    {
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(
            "SelectedColor", typeof(Color?), typeof(ColorPicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedColorChanged));

        public static readonly RoutedEvent SelectedColorChangedEvent = EventManager.RegisterRoutedEvent(
            "SelectedColorChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<Color?>), typeof(ColorPicker));

        public ColorPicker()
        {
            foreach (var property in typeof(Colors).GetProperties())
                Items.Add(NewItem((Color)property.GetValue(null), property.Name));
        }

        public Color? SelectedColor
        {
            get { return (Color?)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        public event RoutedPropertyChangedEventHandler<Color?> SelectedColorChanged
        {
            add { AddHandler(SelectedColorChangedEvent, value); }
            remove { RemoveHandler(SelectedColorChangedEvent, value); }
        }

        private static ComboBoxItem NewItem(Color color, string name)
        {
            var row = new StackPanel { Orientation = Orientation.Horizontal };
            row.Children.Add(new Rectangle { Width = 16, Height = 12, Fill = new SolidColorBrush(color), Stroke = Brushes.Gray, Margin = new Thickness(0, 0, 4, 0) });
            row.Children.Add(new TextBlock { Text = name });
            return new ComboBoxItem { Content = row, Tag = color };
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (SelectedItem is ComboBoxItem item) SelectedColor = (Color)item.Tag;
        }

        private static void OnSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = (ColorPicker)d;
            var color = (Color?)e.NewValue;
            if (color.HasValue)
            {
                var item = picker.Items.Cast<ComboBoxItem>().FirstOrDefault(i => (Color)i.Tag == color.Value);
                if (item == null) picker.Items.Add(item = NewItem(color.Value, color.Value.ToString()));
                picker.SelectedItem = item;
            }
            picker.RaiseEvent(new RoutedPropertyChangedEventArgs<Color?>((Color?)e.OldValue, color, SelectedColorChangedEvent));
        }
    }
}
