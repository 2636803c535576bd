using System.Collections.Generic;

namespace tallaViaCommon.Common.Entity
{
    /// <summary>
    /// The conditions of a query: each key is an entity property name and its value the value that
    /// property must equal. With no conditions every row is selected.
    /// </summary>
    public class QueryParam : Dictionary<string, object>
    {
    }
}
