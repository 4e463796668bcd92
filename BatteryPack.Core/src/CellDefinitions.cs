/*
 * Read-only definitions of the cell library as a tree: a company holds countries, a country holds
 * chemistries, a chemistry holds forms, and a form holds capacities. A form flattens one of its
 * capacities, chosen by index, and the ids of the levels above it into a CellSpec, which is what
 * the pack code reads. BatteryPackAssembly takes the part file and grid pitch from FormName, and
 * ElectricalConfigCalculator takes the parallel count from Capacity. Every list is stored by
 * reference as passed in, not copied.
 */
using System.Collections.Generic;

namespace BatteryPack.Core
{
    /// <summary>A cell maker with the countries it makes cells in.</summary>
    public sealed class CompanyDefinition
    {
        public CompanyDefinition(int companyId, string companyName, IReadOnlyList<CountryDefinition> countries)
        {
            CompanyId = companyId;
            CompanyName = companyName;
            Countries = countries;
        }

        public int CompanyId { get; }
        public string CompanyName { get; }
        public IReadOnlyList<CountryDefinition> Countries { get; }
    }

    /// <summary>A country of manufacture with the chemistries made there.</summary>
    public sealed class CountryDefinition
    {
        public CountryDefinition(string countryId, string countryName, IReadOnlyList<ChemistryDefinition> chemistries)
        {
            CountryId = countryId;
            CountryName = countryName;
            Chemistries = chemistries;
        }

        public string CountryId { get; }
        public string CountryName { get; }
        public IReadOnlyList<ChemistryDefinition> Chemistries { get; }
    }

    /// <summary>A cell chemistry, its nominal cell voltage and its forms.</summary>
    public sealed class ChemistryDefinition
    {
        public ChemistryDefinition(int chemistryId, string chemistryName, string displayName,
                                   double nominalVoltage, IReadOnlyList<FormDefinition> forms)
        {
            ChemistryId = chemistryId;
            ChemistryName = chemistryName;
            DisplayName = displayName;
            NominalVoltage = nominalVoltage;
            Forms = forms;
        }

        public int ChemistryId { get; }
        public string ChemistryName { get; }
        public string DisplayName { get; }
        /// <summary>
        /// Volts per cell: ElectricalConfigCalculator divides the required pack voltage by this to
        /// get the series count, then multiplies it by that count to get the output voltage.
        /// </summary>
        public double NominalVoltage { get; }
        public IReadOnlyList<FormDefinition> Forms { get; }
    }

    /// <summary>A cell form (such as 18650) and the capacities (Ah) it comes in.</summary>
    public sealed class FormDefinition
    {
        public FormDefinition(int formId, string formName, IReadOnlyList<double> capacities)
        {
            FormId = formId;
            FormName = formName;
            Capacities = capacities;
        }

        public int FormId { get; }
        public string FormName { get; }
        /// <summary>
        /// BuildSpec picks a capacity by its position in this list, so a caller's index refers to
        /// the order the list was built in.
        /// </summary>
        public IReadOnlyList<double> Capacities { get; }

        /// <summary>
        /// Copies the given ids, together with this form's own id and name, into a CellSpec, and
        /// takes the capacity at capacityIdx. For example, with Capacities [2.5, 3.0], an index of
        /// 1 gives 3.0 Ah. The ids are used as passed and are not checked against any company,
        /// country or chemistry. An index outside Capacities throws.
        /// </summary>
        public CellSpec BuildSpec(int companyId, string countryId, int chemistryId, int capacityIdx)
        {
            return new CellSpec(companyId, countryId, chemistryId, FormId, FormName, Capacities[capacityIdx]);
        }
    }

    /// <summary>One chosen cell: the ids of its levels, its form's name and its capacity (Ah).</summary>
    public sealed class CellSpec
    {
        public CellSpec(int companyId, string countryId, int chemistryId, int formId, string formName, double capacity)
        {
            CompanyId = companyId;
            CountryId = countryId;
            ChemistryId = chemistryId;
            FormId = formId;
            FormName = formName;
            Capacity = capacity;
        }

        public int CompanyId { get; }
        public string CountryId { get; }
        public int ChemistryId { get; }
        public int FormId { get; }
        /// <summary>
        /// BatteryPackAssembly reads the first two characters as the cell diameter in mm, which
        /// sets both the part file name and the grid pitch.
        /// </summary>
        public string FormName { get; }
        /// <summary>
        /// The parallel count is the required pack capacity divided by this value, rounded up.
        /// </summary>
        public double Capacity { get; }
    }
}
