// Stand-in for Telvenor.Model.General, the maker's general model library, which can't be had here.
// FinanceExtentions.cs and ModelToCustomerHareket.cs import it but use none of its types, so the
// namespace alone is enough.
namespace Telvenor.Model.General;
