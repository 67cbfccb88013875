/*
 * Adds a command to the order object view's toolbar that shows the current order's name in a
 * message box. It is enabled only while the view has a current object.
 */
using System.Linq;
//----------------
using OpenExpressApp.WPF;
using OpenExpressApp.WPF.Command;
//----------------
using OpenExpressApp.MetaAttribute;
using OpenExpressApp.Types;
//----------------
using OrderLibrary;
//----------------
using System.Windows;

namespace Order.Module.WPF
{
    [Command("BE4F70C0-A1D6-44f8-912B-BC37B961FAA8",ToolbarType=ToolbarType.ObjectViewToolbar,TargetObjectType=typeof(OrderLibrary.Order),Label="订单名称",ToolTip="显示订单名称")]
    public class ShowOrderNameCommand : WPFViewCommand
    {
        public override bool CanExecute(OpenExpressApp.ObjectView view)
        {
            // Returning false keeps Execute from running when there is no object to read.
            if (null == view.CurrentObject)
                return false;
            else
                return true;
        }

        public override void Execute(OpenExpressApp.ObjectView view)
        {
            // The current object is cast to Order to reach its Name.
            MessageBox.Show((view.CurrentObject as OrderLibrary.Order).Name); 
        }
    }
}
