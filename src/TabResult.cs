/*
 * Five integer properties whose names become ResultGrid's columns and whose values fill one row.
 */
namespace Obsalin
{
    public class TabResult
    {
        public int Name { get; set; }

        public int Phone { get; set; }

        public int City { get; set; }

        public int Postal { get; set; }

        public int Address { get; set; }
    }
}
