/*
 * A user control for the chat list. Its constructor binds the given view model as the data context
 * and makes the header area drag the window and maximize it on double click. Two routed-event
 * handlers recolor the read-state label and border when the checked state turns on or off.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Renveto.IMUILib.List.ViewModels;
using Renveto.ZPVIP.Utils;

namespace Renveto.IMUILib
{
    /// <summary>
    /// IMListView.xaml 的交互逻辑
    /// </summary>
    public partial class IMListView : UserControl
    {
        public IMListView(IMListViewModel viewmodel)
        {
            InitializeComponent();
            this.DataContext = viewmodel;
            ZPVIP.Utils.WindowUtils.DragMoveEnable(ListHeader);
            ZPVIP.Utils.WindowUtils.DoubleClickToWindowMax(ListHeader);
        }

        private void readData_Type_Check(object sender, RoutedEventArgs e)
        {
           
            var convert = new BrushConverter();
            // BrushConverter parses the hex text into a brush, and the `as Brush` cast yields null
            // if the result is not a Brush. In the checked state the label and the border share
            // this single brush.
            var brushColor = convert.ConvertFromInvariantString("#0077FF") as Brush;
            this.readStateLabel.Foreground = brushColor;
            this.readStateBorder.BorderBrush = brushColor;
        }

        private void readData_Type_unCheck(object sender, RoutedEventArgs e)
        {

            var convert = new BrushConverter();
            var brushColor = convert.ConvertFromInvariantString("#333333") as Brush;

            this.readStateLabel.Foreground = brushColor;
            // When unchecked, the border gets a lighter gray than the label text, so two brushes
            // are parsed here.
            this.readStateBorder.BorderBrush = convert.ConvertFromInvariantString("#e6e6e6") as Brush;

        }
    
    }
}
