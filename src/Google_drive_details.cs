/*
 * Holds one Drive file's id, name, modified-time text and readable size, as get_files builds it
 * for display.
 */
namespace Market_Customers
{
    class Google_drive_details
    {
        public string file_id;
        public string file_name;
        public string file_date;
        public string file_size;


        public Google_drive_details(string file_id, string file_name, string file_date, string file_size)
        {
            this.file_id = file_id;
            this.file_name=file_name;
            this.file_date=file_date;
            this.file_size=file_size;

        }
    }
}
