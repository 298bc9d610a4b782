/*
 * School records as Page2 uses them: name for display, shortName for config and logo,
 * externaldomain, addresses; Schools wraps a list.
 */
using System.Collections.Generic;

namespace shortcut._Models
{
    public class School
    {
        public int id { get; set; }
        public string name { get; set; }
        public string shortName { get; set; }
        public string externaldomain { get; set; }
        public string[] addresses { get; set; }
    }

    public class Schools
    {
        public List<School> schools { get; set; }
    }
}
