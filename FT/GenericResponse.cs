using System.Collections.Generic;
using System.Data;

namespace FT.GenericBL
{
    /// <summary>
    /// Result of a business call: status, data and the messages for the user.
    /// </summary>
    public class GenericResponse
    {
        public bool ResponseStatus { get; set; }
        public DataSet ResponseDataset { get; set; }
        public List<string> Messages { get; set; }

        public GenericResponse()
        {
            Messages = new List<string>();
        }
    }
}
