using System.Collections.Generic;

namespace Obsalin
{
    /// <summary>
    /// The run's leads; Datas is the list that the session keeps.
    /// </summary>
    public class LeadResult
    {
        public List<Lead> Datas { get; set; }

        public void AddData(Lead lead)
        {
            Datas.Add(lead);
        }
    }
}
