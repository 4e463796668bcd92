/*
 * Checks the BatteryPack.Core pieces without SolidWorks: the cell catalogue built from the shipped
 * DesignData.sql script, the series/parallel calculator, the rows-by-columns layout options, the
 * cell instances and their transforms, the trial counter and the saved-licence validator. The
 * trial and licence tests call TestAppData.Reset first, since both read the shared
 * application-data folder.
 */
using System;
using System.IO;
using System.Linq;
using BatteryPack.Core;
using Xunit;

namespace BatteryPack.Tests
{
    public class CoreTests
    {
        /// <summary>
        /// Copies the script from the test output's Data folder into a new GUID-named temp folder
        /// and points DesignDataSql at DesignData.db beside it, so each call loads from its own
        /// folder.
        /// </summary>
        internal static CellCatalogueService LoadShippedCatalogue()
        {
            string folder = Path.Combine(Path.GetTempPath(), "batterypack-db-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "DesignData.sql"),
                      Path.Combine(folder, "DesignData.sql"));
            var catalogue = new CellCatalogueService(new DesignDataSql(Path.Combine(folder, "DesignData.db")));
            catalogue.Load();
            return catalogue;
        }

        [Fact]
        public void CatalogueHierarchyFromShippedScript()
        {
            var catalogue = LoadShippedCatalogue();

            Assert.Equal(new[] { "LG Energy Solution", "Lithium Werks", "Panasonic", "Samsung SDI" },
                         catalogue.Companies.Select(c => c.CompanyName));
            // The catalogue is addressed by indices in the order company, country, chemistry,
            // form, capacity; GetChemistry(0, 1, 0) is LG's second country, South Korea, and its
            // first chemistry.
            var lg = catalogue.GetCompany(0);
            Assert.Equal(new[] { "China", "South Korea" }, lg.Countries.Select(c => c.CountryName));
            var lgKorea = catalogue.GetChemistry(0, 1, 0);
            Assert.Equal("Li-ion NMC", lgKorea.DisplayName);
            Assert.Equal(3.6, lgKorea.NominalVoltage);
            Assert.Equal(new[] { "18650", "21700" }, lgKorea.Forms.Select(form => form.FormName));
            Assert.Equal(new[] { 3.0, 3.5 }, catalogue.GetForm(0, 1, 0, 0).Capacities);
            Assert.Equal(3.2, catalogue.GetChemistry(1, 0, 0).NominalVoltage);

            // Indices 0, 1, 0, 0, 1 pick LG, South Korea, Li-ion NMC, 18650 and its second
            // capacity, 3.5 Ah; the spec keeps the catalogue's ids, not the indices.
            var spec = catalogue.BuildSpec(0, 1, 0, 0, 1);
            Assert.Equal(lg.CompanyId, spec.CompanyId);
            Assert.Equal(lg.Countries[1].CountryId, spec.CountryId);
            Assert.Equal("18650", spec.FormName);
            Assert.Equal(3.5, spec.Capacity);

            int co, cn, ch, f, ca;
            // TryResolveIndices turns a spec back into the same five indices; a capacity the form
            // does not list, 9.9 Ah, makes it return false.
            Assert.True(catalogue.TryResolveIndices(spec, out co, out cn, out ch, out f, out ca));
            Assert.Equal(new[] { 0, 1, 0, 0, 1 }, new[] { co, cn, ch, f, ca });
            var missing = new CellSpec(spec.CompanyId, spec.CountryId, spec.ChemistryId, spec.FormId, "18650", 9.9);
            Assert.False(catalogue.TryResolveIndices(missing, out co, out cn, out ch, out f, out ca));
        }

        [Fact]
        public void CalculatorDesignsAndAnalysesPacks()
        {
            var cell = new CellSpec(1, "1", 1, 1, "18650", 3.5);

            var config = ElectricalConfigCalculator.Calculate(new PackRequirements(48, 20), cell, 3.6);
            Assert.Equal(14, config.SeriesCount);   // ceil(48 / 3.6) = 14
            Assert.Equal(6, config.ParallelCount);  // ceil(20 / 3.5) = 6
            // Zero requirements still give at least one cell in series and one in parallel.
            var none = ElectricalConfigCalculator.Calculate(new PackRequirements(0, 0), cell, 3.6);
            Assert.Equal(1, none.SeriesCount);
            Assert.Equal(1, none.ParallelCount);

            // Four in series and two in parallel of a 3.5 Ah cell at 3.6 V give 4 × 3.6 = 14.4 V,
            // 2 × 3.5 = 7.0 Ah and 14.4 × 7.0 = 100.8 Wh.
            var output = ElectricalConfigCalculator.CalculateOutput(cell, new ElectricalConfig(4, 2), 3.6);
            Assert.Equal(14.4, output.Voltage, 6);
            Assert.Equal(7.0, output.CapacityAh, 6);
            Assert.Equal(100.8, output.EnergyWh, 6);
        }

        [Fact]
        public void LayoutOptionsHoldExactlyTheCells()
        {
            // For 12 cells every divisor pair comes back, rows ascending, each with rows × columns
            // = 12.
            var options = PhysicalLayoutCalculator.GetOptions(12);
            Assert.Equal(new[] { "1x12", "2x6", "3x4", "4x3", "6x2", "12x1" },
                         options.Select(o => o.Rows + "x" + o.Columns));
        }

        [Fact]
        public void InstancesPlaceEachCellOnTheDiameterGrid()
        {
            var cell = new CellSpec(1, "1", 1, 1, "18650", 3.5);
            // Three in series by two in parallel gives 6 instances, each pointing at an existing
            // part file for the cell form.
            var instances = new BatteryPackAssembly().GetInstances(cell, new ElectricalConfig(3, 2));

            Assert.Equal(6, instances.Count);
            Assert.All(instances, i => Assert.True(File.Exists(i.Path), i.Path));
            Assert.Equal("Cell_18650.SLDPRT", Path.GetFileName(instances[0].Path));
            var last = instances[5].Transform;   // s = 2, p = 1
            Assert.Equal(16, last.Length);
            // The 16 values follow SolidWorks's transform layout: a 3 × 3 rotation, identity here,
            // then x, y, z translation in metres, then scale at index 12.
            Assert.Equal(new[] { 1.0, 0, 0, 0, 1, 0, 0, 0, 1 }, last.Take(9));
            // x = 2 × 0.018 m and y = 1 × 0.018 m, an 18 mm pitch for the 18650 cell.
            Assert.Equal(0.036, last[9], 9);
            Assert.Equal(0.018, last[10], 9);
            Assert.Equal(1.0, last[12]);
        }

        [Fact]
        public void TrialEndsAfterTenSessions()
        {
            TestAppData.Reset();
            // Starting at 1 makes MaxSessions − 1 increments, nine, which leaves the trial open;
            // the next increment ends it.
            for (int i = 1; i < TrialManager.MaxSessions; i++)
                TrialManager.IncrementSession();
            Assert.Equal(9, TrialManager.SessionsUsed);
            Assert.False(TrialManager.IsTrialOver);
            TrialManager.IncrementSession();
            Assert.True(TrialManager.IsTrialOver);
        }

        [Fact]
        public void ValidatorGivesOnlyThisMachinesFreshLicence()
        {
            TestAppData.Reset();
            // With no saved licence, GetLicense gives null.
            Assert.Null(LicenseValidator.GetLicense(false));

            LicenseValidator.SaveLicense("KEY-1", GenerateMachineID.GetHashedMachineId());
            // A licence saved with this machine's hashed id comes back when freshness is not
            // required; requiring it gives null until UpdateValidationTime records a validation.
            Assert.Equal("KEY-1", LicenseValidator.GetLicense(false));
            Assert.Null(LicenseValidator.GetLicense(true));   // never validated
            LicenseValidator.UpdateValidationTime();
            Assert.Equal("KEY-1", LicenseValidator.GetLicense(true));

            // A licence saved for another machine id gives null.
            LicenseValidator.SaveLicense("KEY-2", "another machine");
            Assert.Null(LicenseValidator.GetLicense(false));
        }
    }
}
