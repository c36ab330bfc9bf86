/*
 * Declares an empty class with no members, fields or behaviour.
 */
namespace Obsalin;

public class IndonetworkShowroomAddress
{
}
