/*
 * Builds a hand-made typed dataset. MarketData2 creates three tables with fixed column names and
 * types. Each TableAdapter subclass holds one select statement, and Fill runs it through
 * SQLiteDataAdapter against the connection string Settings.marketConnectionString4. The selects
 * name their columns to match the tables' columns.
 */
using Market_Customers.Properties;
using System;
using System.Data;
using System.Data.SQLite;

namespace Market_Customers
{
    /// <summary>The reports' lookup data: customers, customers with their group name, and groups.</summary>
    public class MarketData2 : DataSet
    {
        public MarketData2()
        {
            DataSetName = "MarketData2";
            // ID and g_id are long, the type in which SQLite integer columns are read.
            customers = AddTable("customers", "ID", typeof(long), "name", typeof(string), "gsm", typeof(string), "g_id", typeof(long));
            customers_groups = AddTable("customers_groups", "ID", typeof(long), "name", typeof(string), "gsm", typeof(string), "g_name", typeof(string));
            groups = AddTable("groups", "ID", typeof(long), "name", typeof(string));
        }

        public DataTable customers { get; }
        public DataTable customers_groups { get; }
        public DataTable groups { get; }

        /// <summary>
        /// Reads columns as alternating name and type pairs: ("ID", typeof(long), "name",
        /// typeof(string)) gives two columns.
        /// </summary>
        DataTable AddTable(string name, params object[] columns)
        {
            DataTable table = Tables.Add(name);
            for (int i = 0; i < columns.Length; i += 2)
                table.Columns.Add((string)columns[i], (Type)columns[i + 1]);
            return table;
        }
    }
}

namespace Market_Customers.MarketData2TableAdapters
{
    /// <summary>Fills a MarketData2 table from market.db.</summary>
    public abstract class TableAdapter
    {
        readonly string select;

        protected TableAdapter(string select)
        {
            this.select = select;
        }

        /// <summary>
        /// True by default, so a repeated Fill replaces the table's rows instead of appending to
        /// them. These tables get no primary key here, so appended rows would be duplicated.
        /// </summary>
        public bool ClearBeforeFill { get; set; } = true;

        public int Fill(DataTable table)
        {
            if (ClearBeforeFill)
                table.Clear();
            // Each call opens its own connection and disposes it afterwards. The method returns
            // the number of rows the adapter added.
            using (var connection = new SQLiteConnection(Settings.Default.marketConnectionString4))
            using (var adapter = new SQLiteDataAdapter(select, connection))
                return adapter.Fill(table);
        }
    }

    public class customersTableAdapter : TableAdapter
    {
        /// <summary>
        /// Aliases id to ID, the column name the customers table uses.
        /// </summary>
        public customersTableAdapter() : base("select id as ID, name, gsm, g_id from customers") { }
    }

    public class customers_groupsTableAdapter : TableAdapter
    {
        public customers_groupsTableAdapter() : base("select ID, name, gsm, g_name from customers_groups") { }
    }

    public class groupsTableAdapter : TableAdapter
    {
        public groupsTableAdapter() : base("select id as ID, name from groups") { }
    }
}
