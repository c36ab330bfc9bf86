/*
 * Wraps a single IndonetworkUserData record in its lowercase data property.
 */
namespace Obsalin;

public class IndonetworkUser
{
	public IndonetworkUserData data { get; set; }
}
