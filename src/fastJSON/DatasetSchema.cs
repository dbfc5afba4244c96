/*
 * Plain data holding a name and a list of info strings.
 */
using System.Collections.Generic;

namespace fastJSON
{
    public sealed class DatasetSchema
    {
        public string Name;
        public List<string> Info;
    }
}
