/*
 * Carries a newly created child view and its model object to handlers of the GridLayoutOld
 * ItemCreated event.
 */
using System;
using Xamarin.Forms;

namespace BelvoVio.Controls
{
    public class ItemsControlItemAddedEventArgs : EventArgs
    {
        public object Model { get; private set; }
        public View View { get; private set; }
        public ItemsControlItemAddedEventArgs(View view, object model)
        {
            View = view;
            Model = model;
        }
    }
}
