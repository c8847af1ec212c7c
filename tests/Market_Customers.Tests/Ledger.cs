using DevExpress.Mvvm;
using Market_Customers.Modules2.marketEntities3DataModel;
using System.Linq;
using System.Windows.Forms;

namespace Market_Customers.Tests
{
    /// <summary>Opens the ledger as the program does: the main window registers the services, and
    /// the views come from its document manager.</summary>
    public static class Ledger
    {
        public static XtraMain Start()
        {
            TestDb.Prepare();
            foreach (IDocument document in Documents?.Documents ?? new IDocument[0])
                document.Close();
            var main = new XtraMain();
            main.Show();
            Pump();
            return main;
        }

        public static IDocumentManagerService Documents => ServiceContainer.Default.GetService<IDocumentManagerService>();

        /// <summary>Opens a view by its document type and gives its view model.</summary>
        public static T Open<T>(string documentType, object parameter = null)
        {
            IDocument document = Documents.CreateDocument(documentType, parameter, null);
            document.Show();
            return (T)document.Content;
        }

        /// <summary>The view model of the document opened last.</summary>
        public static T Last<T>() => Documents.Documents.Select(d => d.Content).OfType<T>().Last();

        public static void Pump()
        {
            for (int i = 0; i < 20; i++)
                Application.DoEvents();
        }

        /// <summary>Saves test data through the program's DbContext and gives the new key.</summary>
        public static long Add<T>(T entity) where T : class
        {
            using (var context = new marketEntities3())
            {
                context.Set<T>().Add(entity);
                context.SaveChanges();
                return (long)typeof(T).GetProperty("ID").GetValue(entity);
            }
        }

        public static long Customer(string name, long group = 1) => Add(new customer { name = name, gsm = "0", g_id = group });

        public static long Transaction(long customer, string sign, string amount, long currency = 0, long? target = null, string date = "01-02-2026")
            => Add(new transaction { cus_id = customer, @in = sign, @out = amount, curr_id = currency, t_cus_id = target, date_ = date, remarks = "test" });
    }
}
