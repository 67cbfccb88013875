/*
 * Adds a command to the order-item list view's toolbar. It shows a message box with the parent
 * order's name and the number of items in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
//----------------
using OpenExpressApp.WPF;
using OpenExpressApp.WPF.Command;
//----------------
using OpenExpressApp.MetaAttribute;
using OpenExpressApp.Types;
using OpenExpressApp.Module.WPF;
//----------------
using OrderLibrary;
//----------------
using System.Windows;

namespace Order.Module.WPF
{
    [Command("36E42026-1D77-431a-AE00-97F82F087424", ToolbarType = ToolbarType.ListViewToolbar, TargetObjectType = typeof(OrderLibrary.OrderItem),Label="订单明细记录数")]
    public class OrderCountCommand : WPFListViewCommand
    {
        public override bool CanExecute(ListObjectView view)
        {
            // The command stays disabled until the parent view has a current object, because
            // Execute reads that object's Name.
            if (null == view.Parent.CurrentObject)
                return false;
            else
                return true;
        }

        public override void Execute(ListObjectView view)
        {
            // The count is taken from the list view's Data as an IList, so three loaded rows give
            // 3.
            MessageBox.Show(string.Format("订单{0}包含{1}条明细",(view.Parent.CurrentObject as OrderLibrary.Order).Name,(view.Data as System.Collections.IList).Count));
        }
    }
}
