/*
 * Holds one customer movement with its amounts, dates and document fields. Id, IslemId and
 * IslemTipiId are virtual, so derived types may override them. The mappings derive Bakiye from
 * Borc minus Alacak rather than reading the stored value.
 */
namespace GalbeLor.Customer.Model;

public class CustomerHareket
{
    public virtual long Id { get; set; }
    public virtual long? IslemId { get; set; }
    public virtual long IslemTipiId { get; set; }
    public long CariId { get; set; }
    public long? RiskId { get; set; }
    public DateTime Tarih { get; set; }
    public decimal Borc { get; set; }
    public decimal Alacak { get; set; }
    public decimal Bakiye { get; set; }
    public DateTime? VadeTarih { get; set; }
    public long? KisiId { get; set; }
    public long? ProjeId { get; set; }
    public bool Onaylandi { get; set; }
    public string BelgeNo { get; set; }
    public string Aciklama { get; set; }
}
