/*
 * Maps transaction records to TblCustomerHareket, excluding the inherited Id from the mapping and
 * marking both IslemId and IslemTipiId with Key.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using GalbeLor.Customer.Model;
using Telvenor.Model.General;

namespace GalbeLor.Finance.Context.Helpers
{
    [Table("TblCustomerHareket")]
public class ModelToCustomerHareket : CustomerHareket
    {
        [NotMapped]
        public override long Id { get; set; }
        [Key]
        public override long? IslemId { get; set; }
        [Key]
        public override long IslemTipiId { get; set; }
    }

}
