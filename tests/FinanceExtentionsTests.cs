/*
 * Pins the behavior of the finance mapping extensions: both movement mappings, splitting a
 * movement into balance entries, and summing those entries. Inputs are built in memory. Only the
 * last test uses Entity Framework, and only its change tracking.
 */
using GalbeLor.Customer.Model;
using GalbeLor.Finance.Context.Helpers;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace GalbeLor.Finance.Context.Tests;

public class FinanceExtentionsTests
{
    [Fact]
    public async Task TransactionMasterToCustomerHareket_MapsIdRoundsAndComputesBakiye()
    {
        // Bakiye 999 disagrees with Borc and Alacak, so the assertions show it is recomputed, not
        // copied.
        var hareket = new CustomerHareket
        {
            Id = 7, IslemTipiId = 3, CariId = 12, RiskId = null,
            Tarih = new DateTime(2026, 1, 2), VadeTarih = new DateTime(2026, 2, 2),
            Borc = 100.12345m, Alacak = 40.5m, Bakiye = 999m,
            KisiId = 4, ProjeId = 5, Onaylandi = true, BelgeNo = "B-1", Aciklama = "Fatura",
        };

        var row = await hareket.TransactionMasterToCustomerHareket();

        Assert.Equal(7, row.IslemId);
        // A null RiskId comes out as 0.
        Assert.Equal(0, row.RiskId);
        // 100.12345 is reduced to four decimals, so Bakiye is 100.1234 - 40.5 = 59.6234.
        Assert.Equal(100.1234m, row.Borc);
        Assert.Equal(40.5m, row.Alacak);
        Assert.Equal(59.6234m, row.Bakiye);
        Assert.Equal((3L, 12L, new DateTime(2026, 1, 2), new DateTime(2026, 2, 2), 4L, 5L, true, "B-1", "Fatura"),
            (row.IslemTipiId, row.CariId, row.Tarih, row.VadeTarih.Value, row.KisiId.Value, row.ProjeId.Value,
             row.Onaylandi, row.BelgeNo, row.Aciklama));
    }

    [Fact]
    public async Task ModelToCustomerHareketToCustomerHareket_RecomputesBakiyeAndKeepsIslemId()
    {
        var row = new ModelToCustomerHareket { Id = 9, IslemId = 7, CariId = 12, RiskId = 2, Borc = 10m, Alacak = 2.5m, Bakiye = 999m };

        var hareket = await row.ModelToCustomerHareketToCustomerHareket();

        // 10 - 2.5 = 7.5 replaces the given 999. IslemId carries over, but Id is left at 0.
        Assert.Equal(7.5m, hareket.Bakiye);
        Assert.Equal(7, hareket.IslemId);
        Assert.Equal(0, hareket.Id);
        Assert.Equal(2, hareket.RiskId);
    }

    [Fact]
    public async Task CustomerHareketToBakiye_GivesOneEntryFlippedForReversalAndNoneWithoutCariOrBalance()
    {
        var hareket = new CustomerHareket { CariId = 12, RiskId = null, Bakiye = 25.50005m };

        var entry = Assert.Single(await hareket.CustomerHareketToBakiye());
        var reversal = Assert.Single(await hareket.CustomerHareketToBakiye(TersKayit: true));

        // 25.50005 comes out at four decimals as 25.5, and the reversal negates it.
        Assert.Equal((12L, 0L, 25.5m), (entry.CariId, entry.RiskId, entry.Bakiye));
        Assert.Equal(-25.5m, reversal.Bakiye);
        // A CariId of 0 or a Bakiye of 0 yields no entries.
        Assert.Empty(await new CustomerHareket { CariId = 0, Bakiye = 5m }.CustomerHareketToBakiye());
        Assert.Empty(await new CustomerHareket { CariId = 12, Bakiye = 0m }.CustomerHareketToBakiye());
    }

    [Fact]
    public async Task CustomerBakiyeToSumBakiye_SumsPerCariAndRiskAndDropsZeroTotals()
    {
        var entries = new List<ModelToCustomerBakiye>
        {
            new() { CariId = 1, RiskId = 0, Bakiye = 10m },
            new() { CariId = 1, RiskId = 0, Bakiye = 5m },
            new() { CariId = 1, RiskId = 2, Bakiye = 3m },
            new() { CariId = 2, RiskId = 0, Bakiye = 8m },
            new() { CariId = 2, RiskId = 0, Bakiye = -8m },
        };

        var sums = await entries.CustomerBakiyeToSumBakiye();

        // CariId 1 RiskId 0 sums 10 + 5 = 15, and RiskId 2 stays separate at 3. CariId 2 nets 8 -
        // 8 = 0 and is dropped; the order is asserted too.
        Assert.Equal(new[] { (1L, 0L, 15m), (1L, 2L, 3m) }, sums.Select(t => (t.CariId, t.RiskId, t.Bakiye)));
        // AddRange only tracks entities, so the server is never contacted.
        using var context = new BakiyeContext(new DbContextOptionsBuilder<GalbeLorFinanceDatabaseContext>().UseSqlServer("Server=localhost").Options);
        context.AddRange(sums);
        Assert.Equal(2, context.ChangeTracker.Entries<ModelToCustomerBakiye>().Count());
    }

    /// <summary>
    /// Adds ModelToCustomerBakiye to the model without the base OnModelCreating, so the test can
    /// track it.
    /// </summary>
    private class BakiyeContext(DbContextOptions<GalbeLorFinanceDatabaseContext> options) : GalbeLorFinanceDatabaseContext(options)
    {
        protected override void OnModelCreating(ModelBuilder modelBuilder) => modelBuilder.Entity<ModelToCustomerBakiye>();
    }
}
