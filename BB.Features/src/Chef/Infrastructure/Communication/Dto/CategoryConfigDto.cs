/*
 * Category config: id, owning set id, name, secret flag and its dishes.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class CategoryConfigDto
    {
        public int id;
        public int setId;
        public string name;
        public bool isSecret;
        public DishConfigDto[] dishes;
    }
}
