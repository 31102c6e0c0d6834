using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using GalbeLor.Customer.Model;

namespace GalbeLor.Finance.Context.Helpers;

/// <summary>
/// Mapped to the same table the SQL statement in FinanceExtentions writes to.
/// </summary>
[Table("TblCustomerBakiye")]

public class ModelToCustomerBakiye : CustomerBakiye
{
    /// <summary>
    /// Id is the EF key, as a customer has one row per risk, business and branch.
    /// </summary>
    [Key]
    public long Id { get; set; }
    public long CariId { get; set; }
}
