// Stand-in for the Transitioner of the MaterialDesignThemes package, which no registry here serves.
// Only what the program's XAML uses: SelectedIndex (only the selected child is shown) and
// MoveNextCommand (moves to the next child). No transition animations.
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://materialdesigninxaml.net/winfx/xaml/themes", "MaterialDesignThemes.Wpf")]

namespace MaterialDesignThemes.Wpf
{
    public class Transitioner : Selector
    {
        public static RoutedCommand MoveNextCommand { get; } = new RoutedCommand();

        public Transitioner()
        {
            CommandBindings.Add(new CommandBinding(MoveNextCommand, (sender, e) =>
            {
                if (SelectedIndex < Items.Count - 1)
                    SelectedIndex++;
            }));
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            ShowSelected();
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            ShowSelected();
        }

        private void ShowSelected()
        {
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i] is UIElement child)
                    child.Visibility = i == SelectedIndex ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }
}
