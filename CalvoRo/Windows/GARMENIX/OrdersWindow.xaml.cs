/*
 * Shows delivery orders grouped by vehicle and opens a scanning screen for the vehicle the user
 * picks. RefreshData runs whenever the window becomes visible or the refresh button is clicked. It
 * fetches orders off the UI thread behind a spinner, keeps them in Orders, and builds one display
 * row per order for the view model. A filter over those rows matches the search box text against
 * the vehicle. Selecting a row looks up its order in Orders by vehicle number, fetches that
 * order's serials, and navigates to ScanningWindow only if the fetch succeeds.
 */
using CalvoRo.Models;
using CalvoRo.Services;
using JsonDataClass.V2;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;


namespace CalvoRo.Windows.GARMENIX
{
    public partial class OrdersWindow
    {
        List<string> colorList = new List<string>
        {
             "#1abc9c",
             "#3498db",
             "#2ecc71",
             "#c0392b",
             "#2c3e50",
             "#8e44ad",
             "#9b59b6",
             "#34495e",
             "#16a085",
             "#27ae60",
             "#2980b9",
             "#f1c40f",
             "#e67e22",
             "#e74c3c",
             "#b2bec3",
             "#95a5a6",
             "#f39c12",
             "#d35400",
             "#bdc3c7",
             "#7f8c8d"
        };
        public OrdersWindow()
        {
            InitializeComponent();
            DataContext = _viewModel = new ViewModels.OrdersViewModel();

        }
        /// <summary>
        /// Holds the orders from the last refresh, so that a selected display row can be mapped
        /// back to its full order.
        /// </summary>
        List<JsonOrder> Orders = new List<JsonOrder>();


        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);
        }

        private ViewModels.OrdersViewModel _viewModel;
        /// <summary>
        /// With an empty search box every row passes; otherwise a row passes when its Vehicle
        /// contains the text in any letter case, so "ab" matches "XAB12".
        /// </summary>
        private bool UserFilter(object item)
        {
            if (String.IsNullOrEmpty(searchFilter.Text))
                return true;

            var displayModel = item as OrderDisplayModel;
            return displayModel.Vehicle.ToLower().IndexOf(searchFilter.Text, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private void searchFilter_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Re-runs UserFilter over the current rows on each keystroke.
            CollectionViewSource.GetDefaultView(orderListView.ItemsSource).Refresh();
        }

        private void Window_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, so other buttons are ignored.
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
                this.DragMove();
        }

        private void orderListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var displayModel = orderListView.SelectedItem as OrderDisplayModel;
            if (displayModel != null)
            {
                // Any "Vehicle: " prefix is stripped before the row's text is compared with
                // VehicleNo, and the first matching order is used.
                var order = Orders.FirstOrDefault(x => x.Vehicle.VehicleNo == displayModel.Vehicle.Replace("Vehicle: ", ""));
                if (order is not null)
                {
                    var getSerial = SyncService.GetDeliveryOrderSerials(order.OrderIds);
                    if (getSerial.Success)
                    {
                        NavigationService.NavigateTo(new ScanningWindow(getSerial.SerialNos, order));
                    }
                }
            }

            // Clearing the selection lets the same row be picked again. It also raises this
            // handler once more with no selected item, which the null check above skips.
            orderListView.SelectedItem= null;
        }

        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Reloads on every show, not only the first.
            if ((bool)e.NewValue == true)
            {
                RefreshData();
            }
        }

        private void refreshBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            RefreshData();
        }

        private async void RefreshData()
        {
            // The async lambda makes Invoke return a Task, so awaiting it waits until the whole
            // fetch and rebuild have finished.
            await Application.Current.Dispatcher.Invoke(async () =>
            {
                var getOrders = new JsonOrderResponse();
                // Empties the rows first, so stale orders are not shown while the fetch runs.
                _viewModel.DisplayModel = new List<OrderDisplayModel>();
                var spinner = new SpinnerWindow("Fetching data...");
                spinner.Show();
                await Task.Run(() =>
                {
                    getOrders = SyncService.GetDeliveryOrders();
                });
                spinner.Close();

                this.Orders = getOrders.Orders;
                totalVehicleText.Text = getOrders.Orders.Count.ToString();

                // An order with 3 order ids and 5 pallet serials becomes a row with Total 3 and
                // TotalPallets 5.
                _viewModel.DisplayModel = Orders.Select(o => new OrderDisplayModel
                {
                    Total = o.OrderIds.Count(),

                    Vehicle = o.Vehicle.VehicleNo,
                    TotalPallets = o.PalletSerials.Count(),

                }).ToList();

                // The filter is attached again after each rebuild, because each new list gets its
                // own default view.
                var view = (CollectionView)CollectionViewSource.GetDefaultView(orderListView.ItemsSource);
                view.Filter = UserFilter;
            });
        }

        private void closeBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            NavigationService.NavigateBack();
        }
    }
}
