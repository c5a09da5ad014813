// Stand-in for the outside DBGhost.Utils.IO.ResourceStreamer, which cannot be had: only what the
// installer calls. It unpacks a gzip-compressed .resources stream to a temporary file and opens it.
using System.IO;
using System.IO.Compression;
using System.Resources;

namespace DBGhost.Utils.IO
{
	/// <summary>
	/// Unpacks a compressed resource stream into a temporary file and opens it as a ResourceSet.
	/// </summary>
	public class ResourceStreamer
	{
		private ResourceSet m_ResourceData;
		private string m_TempResourceFile = string.Empty;

		/// <summary>
		/// The temporary file is made in tempDirectory; with deleteTempFile the set is read into memory
		/// and the file removed at once, otherwise the caller deletes TempResourceFile after disposing
		/// ResourceData.
		/// </summary>
		public ResourceStreamer(Stream compressedResource, string tempDirectory, bool deleteTempFile)
		{
			m_TempResourceFile = Path.Combine(tempDirectory, Path.GetRandomFileName() + ".resources");
			using (GZipStream unzip = new GZipStream(compressedResource, CompressionMode.Decompress))
			using (FileStream file = File.Create(m_TempResourceFile))
			{
				unzip.CopyTo(file);
			}
			if (deleteTempFile)
			{
				m_ResourceData = new ResourceSet(new MemoryStream(File.ReadAllBytes(m_TempResourceFile)));
				File.Delete(m_TempResourceFile);
				m_TempResourceFile = string.Empty;
			}
			else
			{
				m_ResourceData = new ResourceSet(m_TempResourceFile);
			}
		}

		public ResourceSet ResourceData
		{
			get { return m_ResourceData; }
		}

		public string TempResourceFile
		{
			get { return m_TempResourceFile; }
		}
	}
}
