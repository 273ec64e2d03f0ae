using System.Linq;
using System.Runtime.InteropServices;

namespace JaldeMex.Fdt.ParameterHelper
{
	/// <summary>
	/// Exposed to COM; XML comes back through the out parameter and status through the returned
	/// string.
	/// </summary>
	[ComVisible(true)]
	public interface IDdxmlDtmParameter
	{
		/// <summary>
		/// Gets the bus information element from the ddxml, which resulted from loading it from a file.
		/// </summary>
		/// <param name="busInformationElement">A output parameter of the bus information element.</param>
		/// <param name="nodeId">The nodeId to beset in canNodeId attribute.</param>
		/// <param name="generateComments">Sets whether comments should be generated in BusInformationDoc.</param>
		/// <returns>Returns null, if process was successfull.  Returns error string if Ddxml could not be opened, or if there is not exactly one CANopen CommunicationEntity</returns>
		string GetBusInformationElement(out string busInformationElement, byte nodeId, bool generateComments);
		/// <summary>
		/// Gets the default bus information element to be assigned to DTMs.
		/// </summary>
		/// <param name="busInformationElement">A output parameter of the bus information element.</param>
		/// <param name="nodeId">The nodeId to be set in canNodeId attribute.</param>
		/// <returns>Always returns null.</returns>
		string GetDefaultBusInformationElement(out string busInformationElement, byte nodeId);
	}
}
