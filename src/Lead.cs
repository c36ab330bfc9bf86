/*
 * A plain record of one lead: its source id, category and url, name, photo, postal address, two
 * phones and an integer Progres, kept in session lists through LeadResult.
 */
namespace Obsalin
{
    public class Lead
    {
        public string ExtId { get; set; }

        public string Category { get; set; }

        public string Url { get; set; }

        public string Name { get; set; }

        public string Photo { get; set; }

        public string Address { get; set; }

        public string City { get; set; }

        public string Postal { get; set; }

        public string Country { get; set; }

        public string Phone { get; set; }

        public string Phone2 { get; set; }

        public int Progres { get; set; }
    }
}
