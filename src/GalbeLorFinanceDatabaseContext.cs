/*
 * An EF Core context built from injected options, declaring no entity sets and adding no model
 * configuration.
 */
using Microsoft.EntityFrameworkCore;

namespace GalbeLor.Finance.Context;

public class GalbeLorFinanceDatabaseContext : DbContext
{
    public GalbeLorFinanceDatabaseContext(
        DbContextOptions<GalbeLorFinanceDatabaseContext> options) : base(options)
    {

    }
    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
    }
}
