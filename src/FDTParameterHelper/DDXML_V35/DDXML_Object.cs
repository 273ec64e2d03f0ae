/*
 * Loads a device description tree from a file path and keeps it in ObjectTree, which stays null
 * for a null path, an I/O error or a deserialization failure.
 */
using System;
using System.IO;

namespace DDXML_V35
{
	public class DDXML_Object
	{
		private DdxmlTree objectTree;

		public DDXML_Object(string ddxmlFilePath)
		{
			if (ddxmlFilePath != null)
			{
				try
				{
					this.objectTree = new DdxmlTree(ddxmlFilePath);
				}
				catch (IOException)
				{
				}
				catch (InvalidOperationException)
				{
				}
			}
		}

		public DdxmlTree ObjectTree
		{
			get
			{
				return this.objectTree;
			}
		}
	}
}
