/*
 * Reads SQL batch text embedded as resources in the running assembly. LoadDll must run first,
 * because it sets the assembly and the name prefix. GetBatchCount then opens one file's resource
 * set, and GetSQLExecBlock reads batches from that set. When the installer marks resources as
 * compressed, the set is opened through ResourceStreamer and a temporary file. Unload disposes the
 * set and deletes that file.
 */
using System;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Security.Policy;
using DBGhost.Utils.IO;
using System.Security.Cryptography;

namespace RalnoLix
{
	internal class AssemblyResManager
	{
		private int m_ComponentIndex;
		private string m_AssemblyName;
		private Assembly m_Assembly;
		private ResourceSet m_ResourceSet;
        private AppDomain m_AppDomain;
		private string m_TempResourceFile = string.Empty;

		public AssemblyResManager()
		{
		}
		public string AssemblyName
		{
			get
			{
				return m_AssemblyName;
			}
		}

		public void Reset()
		{
			Unload();
		}

		private void Unload()
		{

			if (m_ResourceSet != null)
			{
				try
				{
					m_ResourceSet.Dispose();
					// The temporary file is deleted only when a set was open. Any failure in
					// disposal or deletion is swallowed.
					if (m_TempResourceFile != string.Empty)
					{
						File.Delete(m_TempResourceFile);
						m_TempResourceFile = string.Empty;
					}
				}
				catch{}
			}
            if (m_AppDomain != null)
            {
                AppDomain.Unload(m_AppDomain);
                m_AppDomain = null;
            }
			m_Assembly = null;
			m_ResourceSet = null;
			GC.Collect(); // let GC kick in to unload assembly
		}
		public void LoadDll(int componentindex)
		{
			Unload();
			m_ComponentIndex = componentindex;
			// Resources are looked up in this same assembly, so its simple name prefixes every
			// resource file name.
			m_AssemblyName = Assembly.GetExecutingAssembly().GetName().Name;
			m_Assembly = Assembly.GetExecutingAssembly();
		}
        public int GetFileCount()
        {
            return Convert.ToInt32(InstallerResource.GetInstallerProperty("FILE_COUNT"));
        
        }
        /// <summary>
        /// Replaces any resource set opened for an earlier file, so GetSQLExecBlock reads from the
        /// file last passed here. For example, file 2 opens resource
        /// "RalnoLix.DeltaScripts.SQL2.resources" when the assembly is named RalnoLix.
        /// </summary>
        public int GetBatchCount(int fileIndex)
        {
            string resourceFileName = m_AssemblyName + ".DeltaScripts.SQL" + fileIndex.ToString() + ".resources";
            // close any existing resource set from earlier file
            try
            {
                // If no set is open yet, the NullReferenceException is swallowed by the empty
                // catch.
                m_ResourceSet.Dispose(); 
            }
            catch { }
            if (ResourceIsCompressed)
            {
                ResourceStreamer resourceStreamer = new ResourceStreamer(m_Assembly.GetManifestResourceStream(resourceFileName), Path.GetDirectoryName(m_Assembly.Location), false);
                m_ResourceSet = resourceStreamer.ResourceData;
                m_TempResourceFile = resourceStreamer.TempResourceFile;
            }
            else
            {
                m_ResourceSet = new ResourceSet(new ResourceReader(m_Assembly.GetManifestResourceStream(resourceFileName)));
            }
            // A missing BatchCount entry gives null, and Convert.ToInt32 turns that into 0.
            return Convert.ToInt32(m_ResourceSet.GetString("BatchCount"));
        }

        public static bool ResourceIsCompressed 
        {
           get { 
               string retVal = InstallerResource.GetInstallerProperty("COMPRESSED_RESOURCE");
               if (retVal == null) return false; 
               else
               {
                   // Null or exactly "False" disables compression, while "false" or "0" still
                   // count as compressed.
                   if (retVal.Equals(System.Boolean.FalseString)) return false;
                   else
                       return true;
               }
           }


        }
        public string GetSQLExecBlock(int batchIndex)
        {
            // Index 3 reads key "Batch3" from the set that the last GetBatchCount call opened.
            return m_ResourceSet.GetString("Batch" + batchIndex.ToString());
        }
	}
}
