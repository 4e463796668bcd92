/*
 * Loads a company, country, chemistry, form and capacity tree from the data source through nested
 * per-level queries, keeping only branches that end in at least one capacity. Callers then work
 * with list positions rather than IDs. BuildSpec turns five positions into a CellSpec through the
 * chosen form. TryResolveIndices does the reverse with a linear ID search at each level. Load must
 * run first, because every look-up goes through Companies, which throws until the tree exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BatteryPack.Core
{
    /// <summary>
    /// Builds the four-level cell hierarchy from DesignDataSql and
    /// provides index-based look-up.
    /// </summary>
    public sealed class CellCatalogueService
    {
        private readonly DesignDataSql _data;
        /// <summary>
        /// Stays null until Load finishes. Each Load then replaces the whole tree in one
        /// assignment.
        /// </summary>
        private List<CompanyDefinition> _companies;

        public CellCatalogueService(DesignDataSql data)
        {
            _data = data ?? throw new ArgumentNullException(nameof(data));
        }

        /// <summary>
        /// Queries run per company, per company-country pair, per chemistry and per form. Empty
        /// branches are pruned bottom-up: a chemistry whose forms all return zero capacities is
        /// dropped, and if it was its country's only chemistry, the country and possibly the
        /// company go too.
        /// </summary>
        public void Load()
        {
            var rawCompanies = _data.LoadCompanies();
            var companies    = new List<CompanyDefinition>(rawCompanies.Count);

            foreach (var rawCompany in rawCompanies)
            {
                var rawCountries = _data.LoadCountriesForCompany(rawCompany.Id);
                var countries    = new List<CountryDefinition>(rawCountries.Count);

                foreach (var rawCountry in rawCountries)
                {
                    var rawChems = _data.LoadChemistriesForCompanyCountry(
                                         rawCompany.Id, rawCountry.Id);
                    var chemistries = new List<ChemistryDefinition>(rawChems.Count);

                    foreach (var rawChem in rawChems)
                    {
                        // The voltage is read before the forms are checked, so it is also fetched
                        // for chemistries that are later pruned.
                        double nominalVoltage = _data.LoadNominalVoltage(rawChem.Id);

                        var rawForms = _data.LoadFormsForCompanyCountryChemistry(
                                             rawCompany.Id, rawCountry.Id, rawChem.Id);
                        var forms = new List<FormDefinition>(rawForms.Count);

                        foreach (var rawForm in rawForms)
                        {
                            var capacities = _data.LoadCapacitiesForForm(
                                                 rawCompany.Id, rawCountry.Id,
                                                 rawChem.Id, rawForm.Id);
                            if (capacities.Count > 0)
                                forms.Add(new FormDefinition(
                                    rawForm.Id, rawForm.Name, capacities));
                        }

                        if (forms.Count > 0)
                            chemistries.Add(new ChemistryDefinition(
                                rawChem.Id, rawChem.Name, rawChem.Name,
                                nominalVoltage, forms));
                    }

                    if (chemistries.Count > 0)
                        countries.Add(new CountryDefinition(
                            rawCountry.Id.ToString(), rawCountry.Name, chemistries));
                }

                if (countries.Count > 0)
                    companies.Add(new CompanyDefinition(
                        rawCompany.Id, rawCompany.Name, countries));
            }

            // Assigned only after the full tree is built, so an exception partway through leaves
            // any earlier catalogue untouched.
            _companies = companies;
        }

        public IReadOnlyList<CompanyDefinition> Companies
        {
            get
            {
                if (_companies == null)
                    throw new InvalidOperationException(
                        "CellCatalogueService.Load() must be called before accessing Companies.");
                return _companies;
            }
        }

        // -----------------------------------------------------------------
        // Index helpers
        // -----------------------------------------------------------------

        public CompanyDefinition    GetCompany   (int ci)                              => Companies[ci];
        /// <summary>
        /// Indices are positions in the pruned lists, not database IDs. They are not range-checked
        /// here.
        /// </summary>
        public CountryDefinition    GetCountry   (int ci, int ni)                      => Companies[ci].Countries[ni];
        public ChemistryDefinition  GetChemistry (int ci, int ni, int chi)             => Companies[ci].Countries[ni].Chemistries[chi];
        public FormDefinition       GetForm      (int ci, int ni, int chi, int fi)     => Companies[ci].Countries[ni].Chemistries[chi].Forms[fi];

        /// <summary>
        /// Builds a fully resolved CellSpec from the current index selections.
        /// </summary>
        public CellSpec BuildSpec(int companyIdx, int countryIdx,
                                  int chemIdx,    int formIdx, int capacityIdx)
        {
            var company  = GetCompany (companyIdx);
            var country  = GetCountry (companyIdx, countryIdx);
            var chem     = GetChemistry(companyIdx, countryIdx, chemIdx);
            var form     = GetForm     (companyIdx, countryIdx, chemIdx, formIdx);

            // capacityIdx is passed through unchecked; the form resolves it against its own
            // capacity list.
            return form.BuildSpec(
                company.CompanyId,
                country.CountryId,
                chem.ChemistryId,
                capacityIdx);
        }

        /// <summary>
        /// Resolves integer indices from a CellSpec's IDs.
        /// Returns false if any ID is not found in the catalogue.
        /// </summary>
        public bool TryResolveIndices(CellSpec spec,
            out int companyIdx, out int countryIdx,
            out int chemIdx,    out int formIdx,  out int capacityIdx)
        {
            // Sets every out value so all are assigned on each return path. On failure, the levels
            // already found keep their index, the failing level holds -1, and later levels stay 0.
            // For an unknown chemistry, the result is company and country found, chemIdx -1,
            // formIdx 0 and capacityIdx 0.
            companyIdx = countryIdx = chemIdx = formIdx = capacityIdx = 0;

            // Each level is copied to a list only to use FindIndex. If IDs repeat, the first match
            // wins.
            companyIdx  = Companies.ToList().FindIndex(c => c.CompanyId    == spec.CompanyId);
            if (companyIdx < 0) return false;

            countryIdx  = Companies[companyIdx].Countries.ToList()
                              .FindIndex(c => c.CountryId == spec.CountryId);
            if (countryIdx < 0) return false;

            chemIdx     = Companies[companyIdx].Countries[countryIdx].Chemistries.ToList()
                              .FindIndex(c => c.ChemistryId == spec.ChemistryId);
            if (chemIdx < 0) return false;

            formIdx     = Companies[companyIdx].Countries[countryIdx].Chemistries[chemIdx].Forms.ToList()
                              .FindIndex(f => f.FormId == spec.FormId);
            if (formIdx < 0) return false;

            capacityIdx = Companies[companyIdx].Countries[countryIdx].Chemistries[chemIdx]
                              .Forms[formIdx].Capacities.ToList()
                              .FindIndex(c => c == spec.Capacity);
            if (capacityIdx < 0) return false;

            return true;
        }
    }
}
