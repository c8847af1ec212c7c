namespace Market_Customers.Modules2.Views.customerCollectionView
{
    /// <summary>What the customer lists hand to the customer and transaction documents they open.</summary>
    public static class customerCollectionView
    {
        /// <summary>True opens the customer document for editing, false for viewing.</summary>
        public static bool edit_type;
        /// <summary>The currency of the balances row the customer was opened from.</summary>
        public static string curr_name;
        public static long curr_id;
    }
}
