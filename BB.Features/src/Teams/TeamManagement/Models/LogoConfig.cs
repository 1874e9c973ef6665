/*
 * Holds the Rows and Columns counts as plain integer fields.
 */
using Newtonsoft.Json;

namespace BB.Features.Teams.TeamManagement.Models
{
    internal class LogoConfig
    {
        public int Rows;
        public int Columns;
    }
}
