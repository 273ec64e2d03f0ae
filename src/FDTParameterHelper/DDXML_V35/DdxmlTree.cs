/*
 * Builds a tree of profile files. Each node deserializes one file, then recursively loads every
 * file named in its Assembly, Communication, Extension and IoBase lists, resolving each name
 * against the folder of the file that names it. Any failure while reading or parsing a file, at
 * any depth, is thrown out of the top constructor.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace DDXML_V35
{
	public class DdxmlTree
	{
		/// <summary>
		/// Built once and shared by every node, because creating an XmlSerializer for a type is
		/// costly.
		/// </summary>
		private static XmlSerializer serializer = new XmlSerializer(typeof(ISO15745Profile));

		public ISO15745Profile ddxml;
		public List<DdxmlTree> Assembly;
		public List<DdxmlTree> Communication;
		public List<DdxmlTree> Extension;
		public List<DdxmlTree> IoBase;

		public DdxmlTree(string ddxmlFilePath)
		{
			using (FileStream stream = File.OpenRead(ddxmlFilePath))
			{
				this.ddxml = (ISO15745Profile)DdxmlTree.serializer.Deserialize(stream);
			}
			// The full path is taken first so that relative child names resolve against this
			// file's folder, not the current directory.
			string folder = Path.GetDirectoryName(Path.GetFullPath(ddxmlFilePath));
			this.Assembly = DdxmlTree.LoadFiles(folder, this.ddxml.Assembly);
			this.Communication = DdxmlTree.LoadFiles(folder, this.ddxml.Communication);
			this.Extension = DdxmlTree.LoadFiles(folder, this.ddxml.Extension);
			this.IoBase = DdxmlTree.LoadFiles(folder, this.ddxml.IoBase);
		}

		private static List<DdxmlTree> LoadFiles(string folder, string[] ddxmlFilePaths)
		{
			List<DdxmlTree> ddxmlTrees = new List<DdxmlTree>();
			if (ddxmlFilePaths != null)
			{
				foreach (string aDdxmlFilePath in ddxmlFilePaths)
				{
					// Trim removes whitespace or line breaks around the name in the element text.
					ddxmlTrees.Add(new DdxmlTree(Path.Combine(folder, aDdxmlFilePath.Trim())));
				}
			}
			// When the element list is absent the result is an empty list, never null.
			return ddxmlTrees;
		}
	}
}
