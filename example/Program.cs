/*
 * Runs sample movements through the finance mappings and prints each mapped row. It then sums
 * their balances per customer and risk. When a SQL Server connection string is set, it also sends
 * each summed balance to the database as a raw SQL command. Each movement goes forward to a row,
 * back to a movement, then to balance entries.
 */
using GalbeLor.Customer.Model;
using GalbeLor.Finance.Context;
using GalbeLor.Finance.Context.Helpers;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;

// Two customers, one movement with a RiskId and one without, and a third movement that is booked
// and then reversed, so that it cancels out in the summed balances.
CustomerHareket iade = new CustomerHareket { Id = 3, IslemTipiId = 2, CariId = 2, Tarih = new DateTime(2026, 12, 3), Borc = 30m, BelgeNo = "F-3" };
// TersKayit marks the second iade entry as a reversal, so its balance entry is negated and cancels
// the first one.
List<(CustomerHareket Hareket, bool TersKayit)> hareketler = new List<(CustomerHareket, bool)>
{
    (new CustomerHareket { Id = 1, IslemTipiId = 1, CariId = 1, RiskId = 5, Tarih = new DateTime(2026, 12, 1), Borc = 100.12345m, Alacak = 40.5m, BelgeNo = "F-1" }, false),
    (new CustomerHareket { Id = 2, IslemTipiId = 1, CariId = 2, Tarih = new DateTime(2026, 12, 2), Borc = 250m, Alacak = 75.25m, BelgeNo = "F-2" }, false),
    (iade, false),
    (iade, true),
};
List<ModelToCustomerBakiye> bakiyeler = new List<ModelToCustomerBakiye>();
foreach (var (hareket, tersKayit) in hareketler)
{
    ModelToCustomerHareket row = await hareket.TransactionMasterToCustomerHareket();
    Console.WriteLine($"TblCustomerHareket IslemId={row.IslemId} RiskId={row.RiskId} Borc={row.Borc} Alacak={row.Alacak} Bakiye={row.Bakiye}{(tersKayit ? " (reversal)" : "")}");
    // The backward mapping recomputes Bakiye from Borc and Alacak before the entries are built.
    CustomerHareket geri = await row.ModelToCustomerHareketToCustomerHareket();
    bakiyeler.AddRange(await geri.CustomerHareketToBakiye(tersKayit));
}
// Traced: CariId 1 gives 100.1234 - 40.5 = 59.6234, and CariId 2 gives 174.75 + 30 - 30 = 174.75,
// so two totals are printed.
List<ModelToCustomerBakiye> toplam = await bakiyeler.CustomerBakiyeToSumBakiye();
foreach (ModelToCustomerBakiye bakiye in toplam)
    Console.WriteLine($"Summed balance CariId={bakiye.CariId} RiskId={bakiye.RiskId} Bakiye={bakiye.Bakiye}");

string connectionString = Environment.GetEnvironmentVariable("FINANCE_SQLSERVER");
// Without the variable the run stops after printing, so the sample still works with no database.
if (string.IsNullOrEmpty(connectionString))
{
    Console.WriteLine("Upsert into TblCustomerBakiye skipped: no SQL Server is set in FINANCE_SQLSERVER.");
    return;
}
DbContextOptions<GalbeLorFinanceDatabaseContext> options = new DbContextOptionsBuilder<GalbeLorFinanceDatabaseContext>().UseSqlServer(connectionString).Options;
using GalbeLorFinanceDatabaseContext context = new GalbeLorFinanceDatabaseContext(options);
// Each total is its own awaited command, and the parameter names must match the placeholders in
// CustomerBakiyeUpdateStr. IsletmeId, FirmaId and SubeId are fixed at 1.
foreach (ModelToCustomerBakiye bakiye in toplam)
    await context.Database.ExecuteSqlRawAsync(FinanceExtentions.CustomerBakiyeUpdateStr,
        new SqlParameter("@CariId", bakiye.CariId), new SqlParameter("@Bakiye", bakiye.Bakiye),
        new SqlParameter("@IsletmeId", 1L), new SqlParameter("@FirmaId", 1L),
        new SqlParameter("@SubeId", 1L), new SqlParameter("@RiskId", bakiye.RiskId));
Console.WriteLine($"Upserted {toplam.Count} summed balances into TblCustomerBakiye.");
