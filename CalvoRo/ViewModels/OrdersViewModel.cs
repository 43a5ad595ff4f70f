/*
 * Holds the orders shown. Bound views are notified only when a new list is assigned, not when the
 * list is edited.
 */
using System.Collections.Generic;
using CalvoRo.Models;

namespace CalvoRo.ViewModels
{
    public class OrdersViewModel : ViewModelBase
    {
        private List<OrderDisplayModel> _displayModel = new List<OrderDisplayModel>();

        public List<OrderDisplayModel> DisplayModel
        {
            get => _displayModel;
            set => SetProperty(ref _displayModel, value);
        }
    }
}
