/*
 * Kinds of stored node, held in a 16-bit integer.
 */
namespace lornerex.MishmashDB;

public enum mmNodeType : Int16
{
	FOLDER = 0,
	OBJECT = 1,
	BLOB = 2
}
