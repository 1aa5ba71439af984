/*
 * A reply carrying a configuration token, with Version defaulting to 1.
 */
using System;

namespace CalleLia.VM
{
    public class ConfigurationTransferResponseVM
    {
        public int Version { get; set; } = 1;
        public string ConfigurationToken { get; set; }
    }
}
