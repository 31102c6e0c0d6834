/*
 * Holds a balance amount together with the risk id it belongs to.
 */
namespace GalbeLor.Customer.Model;

public class CustomerBakiye
{
    public long RiskId { get; set; }
    public decimal Bakiye { get; set; }
}
