/*
 * Three dish kinds with implicit values 0 to 2; Regular is the default value.
 */
namespace BB.Features.Chef.Domain.Models
{
    public enum DishType
    {
        Regular,
        Featured,
        Special
    }
}
