/*
 * Holds a collection's number and name, fixed once by the constructor.
 */
namespace BB.Features.City.Models
{
    public class CollectionModel
    {
        public readonly int Number;
        public readonly string Name;

        public CollectionModel(int number, string name)
        {
            Number = number;
            Name = name;
        }
    }
}
