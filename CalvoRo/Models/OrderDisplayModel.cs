/*
 * Plain record of one order's display values, with no logic.
 */
namespace CalvoRo.Models
{
    public class OrderDisplayModel()
    {
        public string Color { get; set; }
        public string DeliveryDate { get; set; }
        public string Vehicle { get; set; }
        public int Total { get; set; }
        public int TotalPallets { get; set; }
    }
}
