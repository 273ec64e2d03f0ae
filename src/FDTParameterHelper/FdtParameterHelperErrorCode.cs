/*
 * Codes carried by ErrorValue: zero means no error, and failures are negative, starting at -9999.
 */
namespace JaldeMex.Fdt.ParameterHelper
{
	public enum FdtParameterHelperErrorCode
	{
		NoError = 0,
		GeneralError = -9999,
		TheDdxmlFilePathDoesNotExist = -9998,
		NoCanopenCommunicationEntityFound = -9997,
		MoreThanOneCanopenCommunicationEntityFound = -9996
	}
}
