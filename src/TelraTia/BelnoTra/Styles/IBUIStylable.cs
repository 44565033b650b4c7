/*
 * Contract for components whose BUIStyleResource can be read and replaced.
 */
namespace TelraTia.BelnoTra.Styles
{
	public interface IBUIStylable
	{
		BUIStyleResource Style { get; set; }
	}
}
