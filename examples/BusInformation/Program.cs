/*
 * Reads a mode or DDXML file path and a node id from the command line, gets a bus information
 * element either as a default or from the loaded file, and prints it or the error. Each call
 * returns null on success.
 */
using System;

namespace JaldeMex.Fdt.ParameterHelper.Examples
{
	// Stands in for the FDT frame: calls the DdxmlTransformer through its COM interfaces and prints what it gives.
	internal class Program
	{
		private static int Main(string[] args)
		{
			DdxmlTransformer transformer = new DdxmlTransformer();
			IDdxml ddxml = transformer;
			IDdxmlDtmParameter dtmParameter = transformer;
			// args[1] must parse as a byte (0–255), or Parse throws.
			byte nodeId = byte.Parse(args[1]);
			string busInformationElement = null;
			string error;
			if (args[0] == "default")
			{
				error = dtmParameter.GetDefaultBusInformationElement(out busInformationElement, nodeId);
			}
			else
			{
				error = ddxml.LoadDdxmlFromFile(args[0]);
				if (error == null)
				{
					// The flag is true only when a third argument equals "comments".
					error = dtmParameter.GetBusInformationElement(out busInformationElement, nodeId, args.Length > 2 && args[2] == "comments");
				}
			}
			if (error != null)
			{
				// Exits with 1 after printing the error.
				ErrorValue errorValue = new ErrorValue(error);
				Console.WriteLine("error " + errorValue.ErrorCode + " " + errorValue.ErrorNamespace + ": " + errorValue.ErrorText);
				return 1;
			}
			Console.WriteLine(busInformationElement);
			return 0;
		}
	}
}
