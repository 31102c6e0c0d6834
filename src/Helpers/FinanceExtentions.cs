/*
 * Converts customer transaction records between the base entity and its table-mapped model, turns
 * a transaction into a balance change, and totals balance changes per customer and risk. The
 * methods chain: either mapper sets Bakiye as Borc minus Alacak at four places,
 * CustomerHareketToBakiye turns a CustomerHareket into zero or one signed change, and
 * CustomerBakiyeToSumBakiye merges lists of such changes. The SQL constant applies one change to
 * TblCustomerBakiye, keyed on customer, business, firm, branch and risk. Each method awaits a
 * one-millisecond delay before doing its synchronous work.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Telvenor.Model.General;
using GalbeLor.Customer.Model;

namespace GalbeLor.Finance.Context.Helpers;

public static class FinanceExtentions
{
    public const string CustomerBakiyeUpdateStr = "if exists (select Id from TblCustomerBakiye" +
                                                                "\n                                                                    where" +
                                                                "\n                                                                        CariId = @CariId AND" +
                                                                "\n                                                                        IsletmeId = @IsletmeId AND" +
                                                                "\n                                                                        FirmaId = @FirmaId AND" +
                                                                "\n                                                                        SubeId = @SubeId AND" +
                                                                "\n                                                                        RiskId = @RiskId)" +
                                                                "\n                                                                        begin" +
                                                                "\n                                                                            update" +
                                                                "\n                                                                                TblCustomerBakiye" +
                                                                "\n                                                                            set" +
                                                                "\n                                                                                Bakiye = ROUND(Bakiye,2) + ROUND(@Bakiye,2)" +
                                                                "\n                                                                            where" +
                                                                "\n                                                                                CariId = @CariId AND" +
                                                                "\n                                                                                IsletmeId = @IsletmeId AND" +
                                                                "\n                                                                                FirmaId = @FirmaId AND" +
                                                                "\n                                                                                SubeId = @SubeId AND" +
                                                                "\n                                                                                RiskId = @RiskId" +
                                                                "\n                                                                        end" +
                                                                "\n                                                                        else" +
                                                                "\n                                                                        begin" +
                                                                "\n                                                                           insert into TblCustomerBakiye (CariId,Bakiye,IsletmeId,FirmaId,SubeId,RiskId)" +
                                                                "\n                                                                           values (@CariId,ROUND(@Bakiye,2),@IsletmeId,@FirmaId,@SubeId,@RiskId)" +
                                                                "\n                                                                        end";

    /// <summary>
    /// Copies a CustomerHareket or any subtype into the table model. The source Id becomes IslemId
    /// and a null RiskId becomes 0. Borc and Alacak are rounded to four places before Bakiye is
    /// derived from them, so any Bakiye already on the source is ignored.
    /// </summary>
    public static async Task<ModelToCustomerHareket> TransactionMasterToCustomerHareket<Tentity>(this Tentity tentity) where Tentity : CustomerHareket
    {
        await Task.Delay(TimeSpan.FromMilliseconds(1));
        ModelToCustomerHareket retVal = new ModelToCustomerHareket
        {
            IslemTipiId = tentity.IslemTipiId,
            IslemId = tentity.Id,
            CariId = tentity.CariId,
            RiskId = tentity.RiskId ?? 0,
            Tarih = tentity.Tarih,
            Borc = Math.Round(tentity.Borc,4),
            Alacak = Math.Round(tentity.Alacak,4),
            VadeTarih = tentity.VadeTarih,
            KisiId = tentity.KisiId,
            ProjeId = tentity.ProjeId,
            Onaylandi = tentity.Onaylandi,
            BelgeNo = tentity.BelgeNo,
            Aciklama = tentity.Aciklama,
        };
        // Balance is debit minus credit at 4 places, e.g. Borc 100.12345 and Alacak 40.5 give
        // 59.6234.
        retVal.Bakiye = Math.Round(retVal.Borc - retVal.Alacak,4);
        return retVal;
    }
    /// <summary>
    /// Maps in the opposite direction from TransactionMasterToCustomerHareket. IslemId is carried
    /// over unchanged and Id is left unset. A null RiskId again becomes 0, and Bakiye is recomputed
    /// from the rounded debit and credit rather than copied.
    /// </summary>
    public static async Task<CustomerHareket> ModelToCustomerHareketToCustomerHareket(this ModelToCustomerHareket tentity)
    {
        await Task.Delay(TimeSpan.FromMilliseconds(1));
        CustomerHareket retVal = new CustomerHareket()
        {
            IslemTipiId = tentity.IslemTipiId,
            IslemId = tentity.IslemId,
            RiskId = tentity.RiskId ?? 0,
            CariId = tentity.CariId,
            Tarih = tentity.Tarih,
            Borc = Math.Round(tentity.Borc,4),
            Alacak = Math.Round(tentity.Alacak,4),
            VadeTarih = tentity.VadeTarih,
            KisiId = tentity.KisiId,
            ProjeId = tentity.ProjeId,
            Onaylandi = tentity.Onaylandi,
            BelgeNo = tentity.BelgeNo,
            Aciklama = tentity.Aciklama,
        };
        // For example, Borc 20 and Alacak 75.25 give Bakiye -55.25.
        retVal.Bakiye = Math.Round(retVal.Borc - retVal.Alacak,4);
        return retVal;
    }
    /// <summary>
    /// Yields the balance change one transaction makes. The list is empty when CariId is not
    /// positive or Bakiye is zero; otherwise it holds one item, with RiskId defaulting to 0.
    /// TersKayit flips the sign, so Bakiye 59.6234 becomes -59.6234.
    /// </summary>
    public static async Task<List<ModelToCustomerBakiye>> CustomerHareketToBakiye(this CustomerHareket customerHareket,bool TersKayit = false)
    {
        await Task.Delay(TimeSpan.FromMilliseconds(1));
        List<ModelToCustomerBakiye> retVal = new List<ModelToCustomerBakiye>();
        if (customerHareket.CariId > 0 && customerHareket.Bakiye != 0)
            retVal.Add(new ModelToCustomerBakiye()
            {
                CariId = customerHareket.CariId,
                RiskId = customerHareket.RiskId ?? 0,
                Bakiye = (TersKayit ? -1 : 1) * Math.Round(customerHareket.Bakiye,4)
            });
        return retVal;
    }
    /// <summary>
    /// Merges changes that share CariId and RiskId by summing Bakiye, then drops groups that net to
    /// zero. For example, (5,0,+100), (5,0,-100) and (5,1,20) leave only (5,1,20). Output items set
    /// only these three properties, and a null list throws.
    /// </summary>
    public static async Task<List<ModelToCustomerBakiye>> CustomerBakiyeToSumBakiye(this List<ModelToCustomerBakiye> CustBakiye)
    {
        await Task.Delay(TimeSpan.FromMilliseconds(1));
        return CustBakiye.GroupBy(t => new {t.CariId, t.RiskId })
            .Select(t => new ModelToCustomerBakiye {
                CariId = t.Key.CariId,
                RiskId = t.Key.RiskId,
                Bakiye = t.Sum(k => k.Bakiye)
            })
            .Where(t => t.Bakiye != 0).ToList();
    }
}
