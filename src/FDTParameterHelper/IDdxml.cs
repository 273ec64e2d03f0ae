using System.Linq;
using System.Runtime.InteropServices;

namespace JaldeMex.Fdt.ParameterHelper
{
	/// <summary>
	/// Exposed to COM; a missing file is reported through the returned string.
	/// </summary>
	[ComVisible(true)]
	public interface IDdxml
	{
		/// <summary>
		/// Loads a DDXML from a file
		/// </summary>
		/// <param name="ddxmlFilePath">The file path to the DDXML file.</param>
		string LoadDdxmlFromFile(string ddxmlFilePath);
	}
}
