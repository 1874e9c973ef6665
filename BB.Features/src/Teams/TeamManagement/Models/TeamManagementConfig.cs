/*
 * Holds team management settings: length limits for name and description, a character filter, the
 * logo grid size and logo categories, and the selectable minimum levels, as plain fields with no
 * logic.
 */
namespace BB.Features.Teams.TeamManagement.Models
{
    internal class TeamManagementConfig
    {
        public int NameMinLength;
        public int NameMaxLength;
        public int DescriptionMinLength;
        public int DescriptionMaxLength;
        public string CharactersFilter;

        public TeamLogoConfig LogoConfig;
        public TeamLogoCategory[] LogoCategories;
        public int[] MinLevel;
    }

    internal class TeamLogoConfig
    {
        public int Rows;
        public int Columns;
    }

    internal class TeamLogoCategory
    {
        public int CategoryId;
        public string[] LogoIds;
    }
}
