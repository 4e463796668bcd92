/*
 * Reads the cell library from SQLite one level at a time, each query narrowed by the ids chosen
 * above it: companies, then countries for a company, chemistries for a company and country, forms
 * for all three, and capacities for all four, plus a chemistry's nominal voltage. Every read opens
 * its own connection through Query, binds the arguments as @p0, @p1… in order, and maps each row
 * with the delegate it is given. The only shared state is the connection string, set in the
 * constructor, which must finish first because it builds a missing database from its script.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Data.Sqlite;

namespace BatteryPack.Core
{
    /// <summary>
    /// Reads the cell library from its SQLite database. The database is made from the
    /// SQL script beside it (same name, .sql) when the database file is missing.
    /// Each Load… method returns only the levels that have cells under the given parents.
    /// </summary>
    public sealed class DesignDataSql
    {
        private readonly string _connectionString;

        public DesignDataSql(string databasePath)
        {
            _connectionString = new SqliteConnectionStringBuilder { DataSource = databasePath }.ToString();
            // The file is checked before any connection opens, because opening creates an empty
            // database file in the default mode. The script then runs on that new file, and on
            // later starts the file exists and the script is skipped.
            if (!File.Exists(databasePath))
                Execute(File.ReadAllText(Path.ChangeExtension(databasePath, ".sql")));
        }

        public List<(int Id, string Name)> LoadCompanies()
        {
            // Joining on Cell keeps only companies that have at least one cell, and DISTINCT folds
            // the one-row-per-cell result back to one row per company.
            return QueryRows(
                "SELECT DISTINCT co.Id, co.Name FROM Company co JOIN Cell c ON c.CompanyId = co.Id ORDER BY co.Name");
        }

        public List<(int Id, string Name)> LoadCountriesForCompany(int companyId)
        {
            return QueryRows(
                "SELECT DISTINCT n.Id, n.Name FROM Country n JOIN Cell c ON c.CountryId = n.Id " +
                "WHERE c.CompanyId = @p0 ORDER BY n.Name", companyId);
        }

        public List<(int Id, string Name)> LoadChemistriesForCompanyCountry(int companyId, int countryId)
        {
            return QueryRows(
                "SELECT DISTINCT h.Id, h.Name FROM Chemistry h JOIN Cell c ON c.ChemistryId = h.Id " +
                "WHERE c.CompanyId = @p0 AND c.CountryId = @p1 ORDER BY h.Name", companyId, countryId);
        }

        public double LoadNominalVoltage(int chemistryId)
        {
            // Takes the first row. An id with no Chemistry row gives an empty list, and indexing
            // that list throws ArgumentOutOfRangeException.
            return Query("SELECT NominalVoltage FROM Chemistry WHERE Id = @p0",
                         r => r.GetDouble(0), chemistryId)[0];
        }

        public List<(int Id, string Name)> LoadFormsForCompanyCountryChemistry(int companyId, int countryId, int chemistryId)
        {
            return QueryRows(
                "SELECT DISTINCT f.Id, f.Name FROM Form f JOIN Cell c ON c.FormId = f.Id " +
                "WHERE c.CompanyId = @p0 AND c.CountryId = @p1 AND c.ChemistryId = @p2 ORDER BY f.Name",
                companyId, countryId, chemistryId);
        }

        /// <summary>The distinct capacities (Ah) of the cells of one form, smallest first.</summary>
        public List<double> LoadCapacitiesForForm(int companyId, int countryId, int chemistryId, int formId)
        {
            // DISTINCT merges cells of equal capacity, so two 3.0 Ah cells of the same form give a
            // single 3.0 entry.
            return Query(
                "SELECT DISTINCT CapacityAh FROM Cell WHERE CompanyId = @p0 AND CountryId = @p1 " +
                "AND ChemistryId = @p2 AND FormId = @p3 ORDER BY CapacityAh",
                r => r.GetDouble(0), companyId, countryId, chemistryId, formId);
        }

        // ── Private ──────────────────────────────────────────────────────────────

        private List<(int Id, string Name)> QueryRows(string sql, params object[] args)
        {
            // Reads column 0 as the id and column 1 as the name, so every query passed here must
            // select those two columns in that order.
            return Query(sql, r => (r.GetInt32(0), r.GetString(1)), args);
        }

        private List<T> Query<T>(string sql, Func<SqliteDataReader, T> read, params object[] args)
        {
            var rows = new List<T>();
            using (var connection = new SqliteConnection(_connectionString))
            using (var command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandText = sql;
                for (int i = 0; i < args.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, args[i]);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        rows.Add(read(reader));
                }
            }
            return rows;
        }

        private void Execute(string sql)
        {
            using (var connection = new SqliteConnection(_connectionString))
            using (var command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandText = sql;
                // ExecuteNonQuery runs each statement of the script in turn, so the whole .sql
                // file goes through in this one call.
                command.ExecuteNonQuery();
            }
        }
    }
}
