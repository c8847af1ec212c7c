namespace Market_Customers.Modules2.marketEntities3DataModel
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    /// <summary>
    /// A row of the cus_curr view: one customer's credit, debit and balance in one currency; the
    /// customer and the currency together are the key.
    /// </summary>
    [Table("cus_curr")]
    public partial class cus_curr
    {
        [Key, Column("ID", Order = 0)]
        public long ID { get; set; }
        [Key, Column("curr_id", Order = 1)]
        public long curr_id { get; set; }
        public string name { get; set; }
        public string gsm { get; set; }
        public string g_name { get; set; }
        public double? cr { get; set; }
        public double? db { get; set; }
        public double? balance { get; set; }
        public string curr { get; set; }
        public string d { get; set; }
        public double? days_late { get; set; }

        /// <summary>The collection a new transaction for this row belongs to.</summary>
        [NotMapped]
        public ICollection<transaction> transactions1 { get; set; }
    }
}
