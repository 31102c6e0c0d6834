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
    public long Id { get; set; }
    /// <summary>
    /// Only CariId is the EF key here, so Id is treated as an ordinary column.
    /// </summary>
    [Key]
    public long CariId { get; set; }
}
